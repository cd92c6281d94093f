using UnityEngine;

/// <summary>
/// The board's cameras. Guides and the booster tip raise fieldCamera2 above their layer; ResetRank puts it back.
/// </summary>
public class GameCamera : MonoBehaviour
{
    public static GameCamera main;
    public Camera fieldCamera2;
    public Camera fightEffectCamera;

    private float fieldCamera2Depth;

    void Awake()
    {
        main = this;
        if (fieldCamera2 != null)
        {
            fieldCamera2Depth = fieldCamera2.depth;
        }
    }

    /// <summary>
    /// Draws the board above the booster tip's mask while a booster waits for its target.
    /// </summary>
    public void BoosterTipRank()
    {
        if (fieldCamera2 != null)
        {
            fieldCamera2.depth = fieldCamera2Depth + 10;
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
