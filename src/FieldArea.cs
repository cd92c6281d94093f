using UnityEngine;

/// <summary>
/// Where the board's field sits on screen; guide prefabs are placed relative to it.
/// </summary>
public static class FieldArea
{
    public static Vector2 position;
}
