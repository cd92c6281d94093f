/*
 * A cage that holds no chip and breaks from adjacent matches. While subscribed between Initialize
 * and OnKill, it hits its own slot whenever a matched, non-bomb chip within four-side distance 1
 * is about to be destroyed. Destroying resets the little-match count and plays the chain-break
 * animation, sound and effect, then ends without waiting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IronCage : ICage, IDestroyable
{
    public override void Initialize()
    {
        base.Initialize();
        Project.onSlotContentPrepareToDestroy.AddListener(OnContentDestroyed);
    }

    public int destroyReward { get { return 1; } }

    public override void OnKill() {
        Project.onSlotContentPrepareToDestroy.RemoveListener(OnContentDestroyed);
    }

    void OnContentDestroyed(ISlotContent content)
    {
        if (content.hitReason != HitReason.Matching) return;
        if (content is IBomb) return;
        // Honey skips these hits when its slot has a cage, so a cage listener like this one is
        // what hits such a slot.
        if (content is IChip && slot.position.FourSideDistanceTo(content.slot.position) <= 1)
            slot.HitAndScore(HitReason.Unknown);
    }

    public override bool CanItContainChip()
    {
        return false;
    }

    public IEnumerator Destroying ()
    {
        SessionInfo.current.rule.LittleMatchCount = 0;
        animator.Play("LayerDown");
        SoundPlay.PlaySFX("liqourice_lock_broken");
        var effTemp = EffectManager.Instance().ShowFightOnceEffect("ObstacleChainBroken-FX", 1.25f, true);
        effTemp.transform.SetParent(slot.transform);
        effTemp.transform.localScale = Vector3.one;
        effTemp.transform.localPosition = Vector3.zero;
        yield break;
    }

    public void OnSetupByContentInfo(Slot slot, SlotContent info) {
    }

    public void OnSetup (Slot slot) {

    }
}
