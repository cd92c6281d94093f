using UnityEngine;

/// <summary>
/// The board's cameras. Guides raise fieldCamera2 above the guide layer; ResetRank puts it back.
/// </summary>
public class GameCamera : MonoBehaviour
{
    public static GameCamera main;
    public Camera fieldCamera2;

    private float fieldCamera2Depth;

    void Awake()
    {
        main = this;
        if (fieldCamera2 != null)
        {
            fieldCamera2Depth = fieldCamera2.depth;
        }
    }

    public void ResetRank()
    {
        if (fieldCamera2 != null)
        {
            fieldCamera2.depth = fieldCamera2Depth;
        }
    }
}
