/// <summary>
/// ConfLanguage text ids, named after the text they hold.
/// </summary>
public static class LanguageCode
{
    public const int Tittle_40000 = 40000;
    public const int Tittle_40004 = 40004;
    public const int Tittle_40005 = 40005;
    public const int RewardPanel_140006 = 140006;
}
