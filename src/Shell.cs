/*
 * A chip obstacle with open and closed looks that must be opened before it can be damaged. A chip
 * destroyed by matching within one step, other than a stone or a bomb, opens a closed, uncaged
 * shell or hits an open one. A direct Hit on a closed shell opens it and deals no damage. newOpen
 * marks a shell opened this turn so ShellReaction leaves it open, while that reaction closes
 * shells left open from earlier.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using Solsalor.GameCore;
using Random = UnityEngine.Random;

public class Shell : IChip, IDestroyable, INeedToBeSetup, IGeneratedWithProbability, IGenerated
{
    public GameObject openLayers;
    public GameObject closeLayers;
    private bool _open;
    /// <summary>
    /// Set when a match or a non-booster hit opens the shell; while it is set, neighbouring matches
    /// do not hit the shell, and ShellReaction clears it.
    /// </summary>
    public bool newOpen;

    /// <summary>
    /// The swap is staggered: the outgoing layer object is hidden at once, and the incoming one is
    /// shown from the effect's callback, which reads _open when it runs.
    /// </summary>
    public bool open
    {
        get { return _open; }
        set
        {
            _open = value;
            if (_open)
            {
                closeLayers.SetActive(!_open);
                GameObject eff = EffectManager.Instance().ShowFightOnceEffect("ObstacleShellOpen", 0.25f, true,
                    delegate { openLayers.SetActive(_open); });
                eff.transform.SetParent(transform);
                eff.transform.localScale = Vector3.one;
                eff.transform.localPosition = Vector3.zero;
            }
            else
            {
                openLayers.SetActive(_open);
                GameObject eff = EffectManager.Instance().ShowFightOnceEffect("ObstacleShellClose", 0.25f, true,
                    delegate { closeLayers.SetActive(!_open); });
                eff.transform.SetParent(transform);
                eff.transform.localScale = Vector3.one;
                eff.transform.localPosition = Vector3.zero;
            }
        }
    }

    public override void Initialize()
    {
        base.Initialize();
        _iconTransform = transform.Find("Icon/RealIcon").GetComponent<Transform>();
        IconRenderer = transform.Find("Icon/RealIcon").GetComponent<SpriteRenderer>();
        Project.onSlotContentPrepareToDestroy.AddListener(OnChipDestroyed);
    }

    public override void OnKill()
    {
        Project.onSlotContentPrepareToDestroy.RemoveListener(OnChipDestroyed);
    }

    public int destroyReward
    {
        get { return 1; }
    }

    public IEnumerator Destroying()
    {
        SessionInfo.current.rule.LittleMatchCount = 0;
        animator.Play("LayerDown");
        SoundPlay.PlaySFX("G_monsterbroken");
        GameObject eff = EffectManager.Instance().ShowFightOnceEffect("ObstacleShellDisappear-FX", 1.5f);
        eff.transform.SetParent(slot.transform);
        eff.transform.localScale = Vector3.one;
        eff.transform.localPosition = Vector3.zero;
        yield break;
    }


    void OnChipDestroyed(ISlotContent content)
    {
        if (destroying)
            return;
        if (content == this)
            return;

        if (content.hitReason != HitReason.Matching)
            return;

        if (content is StoneChip)
            return;

        if (content is IBomb)
            return;

        if (content is IChip && slot.position.FourSideDistanceTo(content.slot.position) <= 1)
        {
            if (open)
            {
                if (!newOpen)
                    this.slot.HitAndScore(HitReason.Unknown);
            }
            else
            {
                // A caged shell stays closed when a neighbour is matched.
                if (slot != null && slot.cage == null)
                {
                    open = true;
                    newOpen = true;
                }
            }
        }
    }

    public void OnSetupByContentInfo(Slot slot, SlotContent info)
    {
    }

    public int destroyLayerReward
    {
        get { return 1; }
    }


    public void OnSetup(Slot slot)
    {
    }

    public override int Hit(HitReason reason, ILiveContent from = null)
    {
        Debug.Log(open + ":" + newOpen);
        if (!open)
        {
            open = true;
            // A booster opens the shell without setting newOpen, so the next ShellReaction pass
            // closes it again unless newOpen was already set.
            if (reason != HitReason.Booster)
                newOpen = true;
            return 0;
        }
        else
            return base.Hit(reason);
    }
}
