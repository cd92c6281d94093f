/*
 * A bubble modifier that pops when a simple chip or bomb in its own slot is about to be destroyed,
 * not when it is hit directly. It listens to the shared prepare-to-destroy event from Start until
 * OnKill. When it is destroyed, it hides itself and plays a pop effect and a sound on its slot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Solsalor.GameCore;

public class Bubble : ISlotModifier, IDestroyable, IGoalExclusive {

    // Use this for initialization
    void Start () {
        GetComponentInChildren<SpriteRenderer>().sortingOrder = 50;
        Project.onSlotContentPrepareToDestroy.AddListener(OnChipDestroyed);
        
    }
    public int destroyReward {
        get {
            return 3;
        }
    }
    public override void OnKill() {
        Project.onSlotContentPrepareToDestroy.RemoveListener(OnChipDestroyed);
    }
    private void OnChipDestroyed(ISlotContent content) {
        // The destroying guard stops a second pop while one is already underway. Comparing slot
        // positions means only a chip or bomb in this bubble's own slot sets it off.
        if (destroying) {
            return;
        }
        if (content == this)
            return;
        if (!(content is SimpleChip) && !(content is IBomb)) {
            return;
        }
        if (slot != null && slot.position != null && slot.position.Equals(content.slot.position)) {
            base.Hit(HitReason.Unknown);
        }
        
    }

    public IEnumerator Destroying() {
        SessionInfo.current.rule.LittleMatchCount = 0;
        // Scale drops to zero at once, so the bubble vanishes while the effect parented to the
        // slot plays.
        transform.localScale = Vector3.zero;
        GameObject eff = EffectManager.Instance().ShowFightOnceEffect("ObstacleBubble-FX", 1.6f, true, null, -1);
        eff.transform.SetParent(slot.transform);
        eff.transform.localScale = Vector3.one;
        eff.transform.localPosition = Vector3.zero;
        SoundPlay.PlaySFX("SweetJuice");
        yield return animator.PlayAndWait("Destroying");
    }


    /// <summary>
    /// Direct hits do nothing and return 0. The bubble is only hit through base.Hit in
    /// OnChipDestroyed.
    /// </summary>
    public override int Hit(HitReason reason, ILiveContent from = null) {
        return 0;
    }

    public bool IsCompatibleWithGoal(ILevelGoal goal) {
        return goal is CollectionGoal && (goal as CollectionGoal).target.EqualContent(this);
    }
}
