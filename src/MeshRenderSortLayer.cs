/*
 * At startup, turns the chosen physics layer mask into a sorting layer name for this object's mesh
 * renderer and applies the sorting order.
 */
using UnityEngine;

public class MeshRenderSortLayer : MonoBehaviour
{
    public LayerMask sortingLayerName;
    public int sortingOrder;
    // Use this for initialization
    void Start ()
	{
        var mr = gameObject.GetComponent<MeshRenderer>();
        if (mr)
        {
            // The mask must equal a single layer's mask exactly. Selecting both Default and
            // Building gives a combined value that matches neither, so it falls through to
            // Default.
            if (sortingLayerName.value == LayerMask.GetMask("Default"))
            {
                mr.sortingLayerName = "Default";
            }
            else if (sortingLayerName.value == LayerMask.GetMask("Building"))
            {
                mr.sortingLayerName = "Building";
            }
            else if (sortingLayerName.value == LayerMask.GetMask("FightEffect"))
            {
                mr.sortingLayerName = "Chips";
            }
            else
            {
                mr.sortingLayerName = "Default";
            }
            mr.sortingOrder = sortingOrder;
        }
    }
}
