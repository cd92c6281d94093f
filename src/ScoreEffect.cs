using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A score shown for a moment where it was made.
/// </summary>
public static class ScoreEffect
{
    public const float showTime = 1f;

    public static void ShowScore(Vector3 position, int score, ItemColor color)
    {
        GameObject go = new GameObject("ScoreEffect");
        go.transform.position = position;
        go.AddComponent<Text>().text = score.ToString();
        Object.Destroy(go, showTime);
    }
}
