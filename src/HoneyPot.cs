/*
 * A chip that turns into honey. While subscribed between Initialize and OnKill, it hits its own
 * slot when a matched, non-bomb chip within four-side distance 1 is about to be destroyed. Its
 * Destroying coroutine shows an effect and plays a sound. About 0.15 seconds later it places a
 * Honey block in the same slot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Solsalor.GameCore;

public class HoneyPot : IChip, IDestroyable {
    public GameObject[] layerObjects;

    public override void Initialize()
    {
        base.Initialize();
        // The icon renderer is looked up by child path, so the prefab must contain Icon/RealIcon.
        IconRenderer = transform.Find("Icon/RealIcon").GetComponent<SpriteRenderer>();
        Project.onSlotContentPrepareToDestroy.AddListener(OnContentDestroyed);
    }

    public override void OnKill() {
        Project.onSlotContentPrepareToDestroy.RemoveListener(OnContentDestroyed);
    }

    public int destroyReward { get { return 3; } }
    public int destroyLayerReward => 1;

    void OnContentDestroyed(ISlotContent content)
    {
        if (content.hitReason != HitReason.Matching) return;
        if (content is IBomb) return;
        if (content is IChip && slot.position.FourSideDistanceTo(content.slot.position) <= 1)
            slot.HitAndScore(HitReason.Unknown);
    }

    public IEnumerator Destroying ()
    {
        SessionInfo.current.rule.LittleMatchCount = 0;
        var eff = EffectManager.Instance().ShowFightOnceEffect("Fengmi_gun", 1.25f, true);
        eff.transform.SetParent(slot.transform);
        eff.transform.localScale = Vector3.one;
        eff.transform.localPosition = Vector3.zero;

        SoundPlay.PlaySFX("honey_pot");

        yield return new WaitForSeconds(0.15f);
        
        // Honey is added partway through the animation, and another 0.15 seconds pass before the
        // coroutine ends.
        MonoBehaviourAssistant<FieldAssistant>.main.Add<Honey>(slot);
        
        yield return new WaitForSeconds(0.15f);
    }

    public void OnSetup(Slot slot)
    {
    }
}
