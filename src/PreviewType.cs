/// <summary>
/// Three values; Target is 0 and so the default PreviewType.
/// </summary>
public enum PreviewType
{
    Target,
    Complete,
    Current
}
