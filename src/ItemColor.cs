/// <summary>
/// Chip colours; the order of the six colours is the level files' order (ids 22-27).
/// Unknown is no physical colour.
/// </summary>
public enum ItemColor
{
    Unknown,
    Red,
    Green,
    Blue,
    Yellow,
    Purple,
    Orange
}

public static class ItemColorUtils
{
    public static bool IsPhysicalColor(this ItemColor color)
    {
        return color >= ItemColor.Red && color <= ItemColor.Orange;
    }
}
