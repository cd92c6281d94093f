namespace Solsalor.GameCore
{
    /// <summary>
    /// A direction from a slot to a neighbour: four straight and four diagonal.
    /// </summary>
    public enum Side
    {
        Null,
        Top,
        Bottom,
        Left,
        Right,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
}
