/// <summary>
/// Two pocket modes; Additive is 0 and so the default.
/// </summary>
public enum SoundPocketType
{
    Additive,
    Subtractive
}
