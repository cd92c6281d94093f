/*
 * Implements a layered chip that is hit whenever a matched, non-bomb chip is destroyed next to it,
 * and shows one layer object for its current layer count. OnSetupByContentInfo reads the starting
 * layer from level data. OnChangeLayer applies the same visibility rule after each hit.
 */
using System.Collections;
using System.Collections.Generic;
using Solsalor.GameCore;
using UnityEngine;

public class Watermelon : IChip, ILayered, IDestroyable, INeedToBeSetup
{
    public GameObject[] layerObjects;

    public override void Initialize()
    {
        base.Initialize();
        // The icon transform and the renderer are both taken from the Icon/RealIcon child.
        _iconTransform = transform.Find("Icon/RealIcon").GetComponent<Transform>();
        IconRenderer = transform.Find("Icon/RealIcon").GetComponent<SpriteRenderer>();
        Project.onSlotContentPrepareToDestroy.AddListener(OnContentDestroyed);
    }

    public override void OnKill()
    {
        Project.onSlotContentPrepareToDestroy.RemoveListener(OnContentDestroyed);
    }

    public int layer { get; set; }

    public int destroyReward
    {
        get { return 3; }
    }

    public int destroyLayerReward => 1;

    public int GetLayerCount()
    {
        return layer;
    }

    private void OnContentDestroyed(ISlotContent content)
    {
        if (content.hitReason != HitReason.Matching) return;
        if (content is IBomb) return;
        // There is no colour test and no once-per-pass guard, so every adjacent matched chip
        // causes a hit.
        if (content is IChip && slot.position.FourSideDistanceTo(content.slot.position) <= 1)
        {
            slot.HitAndScore(HitReason.Unknown);
        }
    }

    public IEnumerator Destroying()
    {
        OnChangeLayer(0);
        yield break;
    }

    public void OnChangeLayer(int layer)
    {
        // Each layer change resets LittleMatchCount to 0.
        SessionInfo.current.rule.LittleMatchCount = 0;
        for (int i = 0; i < layerObjects.Length; i++)
        {
            // Only the object at index layer-1 stays visible. For example, layer 3 shows index 2,
            // and layer 0, as passed by Destroying, hides every object.
            if (i == layer - 1)
            {
                layerObjects[i].SetActive(true);
            }
            else
            {
                layerObjects[i].SetActive(false);
            }
        }
    }

    public void OnSetupByContentInfo(Slot slot, SlotContent info)
    {
        layer = info["layer"].Int;

        for (int i = 0; i < layerObjects.Length; i++)
        {
            if (i == layer - 1)
            {
                layerObjects[i].SetActive(true);
            }
            else
            {
                layerObjects[i].SetActive(false);
            }
        }
    }

    public void OnSetup(Slot slot)
    {
    }
}
