/*
 * A layered modifier that covers a chip. It loses one layer each time a matched, non-bomb chip
 * within four-side distance 1 is about to be destroyed, unless that chip is the one it covers. The
 * starting count comes from the level's "layer" value. Only layerObjects[layer - 1] is shown. At 0
 * the modifier plays its destroy animation, detaches from its slot content and stops listening.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IceBubble : IChipModifier, ILayered, IDestroyable, IGoalExclusive, INeedToBeSetup
{
    public GameObject[] layerObjects;
    public int layer { get; set; }

    public override void Initialize()
    {
        base.Initialize();
        Project.onSlotContentPrepareToDestroy.AddListener(OnChipDestroyed);
    }

    public override void OnKill()
    {
        Project.onSlotContentPrepareToDestroy.RemoveListener(OnChipDestroyed);
    }

    public int destroyReward { get { return 3; } }

    public IEnumerator Destroying ()
    {
        sound.Play("Destroying");
        yield return animator.PlayAndWait("Destroying");
    }

    public bool IsCompatibleWithGoal (ILevelGoal goal)
    {
        // Only a collection goal whose target matches this content counts the bubble.
        return goal is CollectionGoal && (goal as CollectionGoal).target.EqualContent(this);
    }

    void OnChipDestroyed (ISlotContent content)
    {
        if (destroying) return;
        // When the covered chip is destroyed, the bubble keeps its layer.
        if (content == slotContent.slot.chip) return;
        if (content.hitReason != HitReason.Matching) return;
        if (content is IBomb) return;
        if (content is IChip && slotContent.slot.position.FourSideDistanceTo(content.slot.position) <= 1) {
            layer -= 1;
            OnChangeLayer (layer);
        }
    }

    public void OnSetupByContentInfo (Slot slot, SlotContent info) {
        layer = info["layer"].Int;
        
        // Example: layer 2 activates layerObjects[1] and hides the others, while layer 0 hides
        // every element.
        for (int i = 0; i < layerObjects.Length; i++)
        {
            if (i == layer - 1)
                layerObjects[i].SetActive(true);
            else
                layerObjects[i].SetActive(false);
        } 
        
    }

    public void OnSetup(Slot slot) {
        // This uses the current layer value, so it shows the right element only after layer has
        // been set.
        for (int i = 0; i < layerObjects.Length; i++)
        {
            if (i == layer - 1)
                layerObjects[i].SetActive(true);
            else
                layerObjects[i].SetActive(false);
        } 
    }

    public int GetLayerCount ()
    {
        return layer;
    }

    public void OnChangeLayer (int layer)
    {
        animator.Play ("LayerDown");

        // The effect is parented to the bubble's parent only if one exists; otherwise it stays
        // where the effect manager placed it.
        var eff = EffectManager.Instance().ShowFightOnceEffect("ObstacleIce-FX", 1.5f, true);
    
        if(transform.parent)
        {
            eff.transform.SetParent(transform.parent.transform);
            eff.transform.localScale = Vector3.one;
            eff.transform.localPosition = Vector3.zero;
        }

        SoundPlay.PlaySFX("iceBreak1");
        
        for (int i = 0; i < layerObjects.Length; i++)
        {
            if (i == layer - 1)
                layerObjects[i].SetActive(true);
            else
                layerObjects[i].SetActive(false);
        }
        
        // Example: a bubble set up with layer 1 reaches 0 on its first adjacent match. The
        // listener is removed here because OnChipDestroyed reads slotContent.slot, which would
        // fail once slotContent is null.
        if (layer == 0) {
            StartCoroutine(Destroying());
            slotContent.chipModifier = null;
            slotContent = null;
            Project.onSlotContentPrepareToDestroy.RemoveListener(OnChipDestroyed);
        }
    }

    public int destroyLayerReward => 1;

}
