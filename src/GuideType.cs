/// <summary>
/// Two values: InHome is 0 and so the default, InGame is 1.
/// </summary>
public enum GuideType
{
    InHome,
    InGame
}
