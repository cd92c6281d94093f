/*
 * Implements a layered block that is hit whenever a matched, non-bomb chip is destroyed next to
 * its slot. The starting layer comes from level data in OnSetupByContentInfo, and OnSetup leaves
 * it unchanged. Every layer change plays the throw sound. While layers remain, it also raises the
 * prepare-to-destroy event and plays a one-second particle and trigger animation; the last layer
 * spawns a broken effect on the slot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Solsalor.GameCore;

public class TriggerChip : IBlock, ILayered, IDestroyable, INeedToBeSetup
{
    public ParticleSystem[] particles;
    public Animator[] animators;
    public Animator triggerAnima;
    
    public override void Initialize()
    {
        base.Initialize();

        // With a time of 0, PlayEffect skips the play step, so at start the particles are only
        // stopped.
        StartCoroutine(PlayEffect(0));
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

    public override bool CanItContainChip()
    {
        return false;
    }

    public int GetLayerCount()
    {
        return layer;
    }


    public void OnChangeLayer(int layer)
    {
        SessionInfo.current.rule.LittleMatchCount = 0;
        if (layer > 0)
        {
            // Raising the event and starting the short effect only happen while layers remain.
            Project.onSlotContentPrepareToDestroy.Invoke(this);
            StartCoroutine(PlayEffect(1f));
        }
        else
        {
            var effect = EffectManager.Instance().ShowFightOnceEffect("ObstacleFishjarBroken-FX", 2);
            effect.transform.SetParent(this.slot.transform);
            effect.transform.localPosition = Vector3.zero;
            effect.transform.localScale = Vector3.one;
        }
        SoundPlay.PlaySFX("item_birdhouse_throw");
    }

    public IEnumerator Destroying()
    {
        OnChangeLayer(0);
        yield break;
    }


    public void OnSetupByContentInfo(Slot slot, SlotContent info)
    {
        layer = info["layer"].Int;
    }

    public void OnSetup(Slot slot)
    {
    }

    private IEnumerator PlayEffect(float time)
    {
        // Particles and the trigger animation run for the given number of seconds before the
        // particles stop. At 0 the particles are only stopped.
        if (time > 0)
        {
            foreach (var particle in particles)
                particle.Play();
            triggerAnima.enabled = true;
            triggerAnima.Play("Trigger");
            yield return new WaitForSeconds(time);
        }

        foreach (var particle in particles)
            particle.Stop();
    }
}
