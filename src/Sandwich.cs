/*
 * A block that holds no chip and hits its own slot when a matched chip dies within one four-side
 * step of it. It listens for destroyed slot content only between Initialize and OnKill. Setup
 * shows only layerObjects[layer - 1]. OnChangeLayer shows that object again, plays the layer-down
 * effects and resets the rule's little-match count.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// A layered block that holds no chip: each matched chip beside it takes a layer, and only
/// layerObjects[layer - 1] shows. Bombs hit it like any block.
/// </summary>
public class Sandwich : IBlock, ILayered, IDestroyable, INeedToBeSetup
{
    public GameObject[] layerObjects;

    public int layer { get; set; }

    public int destroyReward
    {
        get { return 1; }
    }

    public int destroyLayerReward
    {
        get { return 1; }
    }

    public override void Initialize()
    {
        base.Initialize();
        Project.onSlotContentPrepareToDestroy.AddListener(OnContentDestroyed);
    }

    public override void OnKill()
    {
        Project.onSlotContentPrepareToDestroy.RemoveListener(OnContentDestroyed);
    }

    public override bool CanItContainChip()
    {
        return false;
    }

    void OnContentDestroyed(ISlotContent content)
    {
        // This skips everything while the block is being destroyed, and never reacts to its own
        // removal.
        if (destroying || content == this) return;
        if (content.hitReason != HitReason.Matching) return;
        if (content is StoneChip || content is IBomb) return;
        if (slot == null || slot.cage != null) return;
        // A distance of 1 or less covers the four side neighbours: a chip at (3,4) reaches a
        // sandwich at (3,5).
        if (content is IChip && slot.position.FourSideDistanceTo(content.slot.position) <= 1)
            slot.HitAndScore(HitReason.Unknown);
    }

    public int GetLayerCount()
    {
        return layer;
    }

    public void OnChangeLayer(int layer)
    {
        SessionInfo.current.rule.LittleMatchCount = 0;
        animator.Play("LayerDown");
        SoundPlay.PlaySFX("liqourice_lock_broken");
        for (int i = 0; i < layerObjects.Length; i++)
        {
            layerObjects[i].SetActive(i == layer - 1);
        }
    }

    public IEnumerator Destroying()
    {
        // Layer 0 matches no index, so every layer object hides.
        OnChangeLayer(0);
        yield break;
    }

    public void OnSetupByContentInfo(Slot slot, SlotContent info)
    {
        layer = info["layer"].Int;
        OnSetup(slot);
    }

    public void OnSetup(Slot slot)
    {
        // A missing or zero layer becomes 1, so layerObjects[0] shows.
        layer = System.Math.Max(1, layer);
        for (int i = 0; i < layerObjects.Length; i++)
        {
            layerObjects[i].SetActive(i == layer - 1);
        }
    }
}
