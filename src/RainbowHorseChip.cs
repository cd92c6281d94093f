/*
 * A chip obstacle whose Initialize finds its icon transform and sprite renderer under a fixed
 * child path. Its Destroying coroutine resets the rule's little-match counter, plays a layer-down
 * animation and a sound, and places a timed disappear effect at the slot's origin at unit scale.
 * Its setup hooks and OnKill do nothing, and both reward properties return 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using Solsalor.GameCore;
using Random = UnityEngine.Random;

public class RainbowHorseChip : IChip, IDestroyable, INeedToBeSetup, IGeneratedWithProbability, IGenerated
{
    public RainbowHorseChip()
    {
    }

    public override void Initialize()
    {
        base.Initialize();
        // Both lookups use the same path, so the icon transform and renderer belong to one child
        // object.
        _iconTransform = transform.Find("Icon/RealIcon").GetComponent<Transform>();
        IconRenderer = transform.Find("Icon/RealIcon").GetComponent<SpriteRenderer>();
    }

    public override void OnKill()
    {
    }

    public int destroyReward { get { return 1; } }

    public IEnumerator Destroying()
    {
        SessionInfo.current.rule.LittleMatchCount = 0;
        animator.Play("LayerDown");
        SoundPlay.PlaySFX("item_giantpinata_3");
        GameObject eff = EffectManager.Instance().ShowFightOnceEffect("ObstacleCoconutDisappear", 1.5f);
        eff.transform.SetParent(slot.transform);
        eff.transform.localScale = Vector3.one;
        eff.transform.localPosition = Vector3.zero;
        yield break;
    }

    public void OnSetupByContentInfo(Slot slot, SlotContent info)
    {
    }

    public int destroyLayerReward { get { return 1; } }
    
  

    public void OnSetup(Slot slot)
    {
     
    }
}
