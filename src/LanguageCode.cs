/// <summary>
/// Text ids of ConfLanguage named in the code.
/// </summary>
public static class LanguageCode
{
    public const int Tittle_40000 = 40000;
    public const int Tittle_40004 = 40004;
    public const int Tittle_40005 = 40005;
}
