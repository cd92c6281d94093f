/*
 * A block that holds no chip and has no event listener of its own. Its Destroying coroutine resets
 * the little-match count and plays the break animation, sound and effect on its slot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IronBox : IBlock, IDestroyable
{
    public int destroyReward { get { return 1; } }

    public override void Initialize()
    {
        base.Initialize();
    }

    public override void OnKill()
    {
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
        var eff = EffectManager.Instance().ShowFightOnceEffect("ObstacleIronBoxBroken-FX", 1.25f, true);
        eff.transform.SetParent(slot.transform);
        eff.transform.localScale = Vector3.one;
        eff.transform.localPosition = Vector3.zero;
        // The coroutine ends in its first step and does not wait for the animation.
        yield break;
    }

    public void OnSetupByContentInfo(Slot slot, SlotContent info)
    {
    }

    public void OnSetup (Slot slot) {}
}
