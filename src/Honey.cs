/*
 * A block that holds no chip and is damaged by nearby matches. Initialize subscribes
 * OnChipDestroyed to the slot-content prepare-to-destroy event, and OnKill removes it. When a
 * matched ordinary chip within four-side distance 1 is about to be destroyed, this block's own
 * slot is hit. Destroying then resets the little-match count and plays the effect and sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Honey : IBlock, IDestroyable
{
    public GameObject[] layerObjects;

    public override void Initialize()
    {
        base.Initialize();
        Project.onSlotContentPrepareToDestroy.AddListener(OnChipDestroyed);
    }

    public override void OnKill()
    {
        Project.onSlotContentPrepareToDestroy.RemoveListener(OnChipDestroyed);
    }

    public override bool CanItContainChip()
    {
        return false;
    }

    public int destroyReward { get { return 1; } }

    public IEnumerator Destroying ()
    {
        SessionInfo.current.rule.LittleMatchCount = 0;
        var eff = EffectManager.Instance().ShowFightOnceEffect("Fengmi_gun02", 1.25f, true);
        eff.transform.SetParent(slot.transform);
        eff.transform.localScale = Vector3.one;
        eff.transform.localPosition = Vector3.zero;
        
        // The sound plays 0.2 seconds after the effect starts, so the coroutine runs at least that
        // long.
        yield return new WaitForSeconds(0.2f);

        SoundPlay.PlaySFX("honey");
    }

    void OnChipDestroyed(ISlotContent content)
    {
        if (destroying) return;
        // Events for this block's own destruction are ignored before the hit reason is checked.
        if (content == this) return;
        if (content.hitReason != HitReason.Matching) return;
        if (content is StoneChip) return;
        if (content is IBomb) return;
        // With no slot, or when the slot has a cage, the hit is skipped here, and any cage
        // listener on that slot handles it instead.
        if (slot == null || slot.cage != null) return;
        if (content is IChip && slot.position.FourSideDistanceTo(content.slot.position) <= 1)
            slot.HitAndScore(HitReason.Unknown);
    }

    public int destroyLayerReward => 1;

    public void OnSetup (Slot slot) { }

}
