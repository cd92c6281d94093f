/// <summary>
/// Banner positions with explicit values: TOP is 1 and BOTTOM is 2.
/// </summary>
public enum IronSourceBannerPosition
{
    TOP = 1,
    BOTTOM = 2
}
