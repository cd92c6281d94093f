// ReSharper disable once CheckNamespace

using UnityEngine;

public class GuideHand : MonoBehaviour
{
    public MeshRenderer hand;

    /// <summary>
    /// The "Top" sorting layer makes the hand mesh render over other sorted renderers.
    /// </summary>
    private void Awake()
    {
        hand.sortingLayerName = "Top";
    }
}
