/*
 * Moves a tutorial mask and hand sideways to match the x of the slot that GuideManager recorded as
 * clicked, keeping their local y and z.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace

public class Guide4_1 : MonoBehaviour
{
    public GameObject mask;
    public GameObject hand;

    // Use this for initialization
    private void Start()
    {
        // With no recorded slot, or an x other than 3, 4 or 5, both objects keep the positions
        // they already have.
        if (MonoSingleton<GuideManager>.Instance.clickSlotPosition != null)
        {
            // Worked cases: x 3 puts the mask at local x -76 and the hand at -72, x 4 puts both at
            // 0, and x 5 mirrors the first case at 76 and 72.
            if (MonoSingleton<GuideManager>.Instance.clickSlotPosition.x == 3)
            {
                mask.transform.localPosition = new Vector3(-76, mask.transform.localPosition.y,
                    mask.transform.localPosition.z);
                hand.transform.localPosition = new Vector3(-72, hand.transform.localPosition.y,
                    hand.transform.localPosition.z);
            }
            else if (MonoSingleton<GuideManager>.Instance.clickSlotPosition.x == 4)
            {
                mask.transform.localPosition = new Vector3(0, mask.transform.localPosition.y,
                    mask.transform.localPosition.z);
                hand.transform.localPosition = new Vector3(0, hand.transform.localPosition.y,
                    hand.transform.localPosition.z);
            }
            else if (MonoSingleton<GuideManager>.Instance.clickSlotPosition.x == 5)
            {
                mask.transform.localPosition = new Vector3(76, mask.transform.localPosition.y,
                    mask.transform.localPosition.z);
                hand.transform.localPosition = new Vector3(72, hand.transform.localPosition.y,
                    hand.transform.localPosition.z);
            }
        }
    }
}
