using UnityEngine;

// ReSharper disable once CheckNamespace

public class Guide3_1 : MonoBehaviour
{
    public GameObject mask;
    public GameObject hand;

    // Use this for initialization
    private void Start()
    {
        if (MonoSingleton<GuideManager>.Instance.clickSlotPosition != null)
        {
        }
    }
}
