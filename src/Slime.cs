/*
 * A chip-blocking obstacle that takes a hit whenever a chip next to it is destroyed by matching,
 * other than a stone or a bomb. On Start it attaches an appear effect to itself, turns on the
 * directional child that points at the first neighbouring slime it finds, and sets its render
 * order from the slot row. Any Hit sets the static crushed flag, which SlimeReaction checks before
 * letting slime spread. CanBeSetInNewSlot always returns false, and its setup hooks do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Solsalor.GameCore;
using Random = UnityEngine.Random;

public class Slime : IBlock, IDestroyable, INeedToBeSetup, IDefaultSlotContent
{
    /// <summary>
    /// Shared by all slimes: a Hit on any slime sets it, not just a Hit on this instance.
    /// </summary>
    public static bool crushed = false;

    public override void Initialize()
    {
        base.Initialize();

        // Subscribed here and removed in OnKill, so a killed slime stops reacting to neighbouring
        // matches.
        Project.onSlotContentPrepareToDestroy.AddListener(OnChipDestroyed);
    }
    private void Start()
    {
        if (slot)
        {
            // Neighbours are tried left, right, down, then up, and the first slime wins. For
            // example, at (3,2) with slimes at (4,2) and (3,1) but none at (2,2), the Right child
            // is chosen. Left is checked only when x is above 0, and down only when y is above 0.
            string leftORrightORupORdown = null;
            if (slot.position.x > 0)
            {
                if (Slot.allActive.ContainsKey(new int2(slot.position.x - 1, slot.position.y)) &&
                    Slot.allActive[new int2(slot.position.x - 1, slot.position.y)].block is Slime)
                {
                    leftORrightORupORdown = "ObstacleFoamAppear-FX-Left";
                }
            }

            if (leftORrightORupORdown == null)
            {
                if (Slot.allActive.ContainsKey(new int2(slot.position.x + 1, slot.position.y)) &&
                    Slot.allActive[new int2(slot.position.x + 1, slot.position.y)].block is Slime)
                {
                    leftORrightORupORdown = "ObstacleFoamAppear-FX-Right";
                }
            }

            if (leftORrightORupORdown == null)
            {
                if (slot.position.y > 0)
                {
                    if (Slot.allActive.ContainsKey(new int2(slot.position.x, slot.position.y - 1)) &&
                        Slot.allActive[new int2(slot.position.x, slot.position.y - 1)].block is Slime)
                    {
                        leftORrightORupORdown = "ObstacleFoamAppear-FX-Down";
                    }
                }
            }

            if (leftORrightORupORdown == null)
            {
                if (Slot.allActive.ContainsKey(new int2(slot.position.x, slot.position.y + 1)) &&
                    Slot.allActive[new int2(slot.position.x, slot.position.y + 1)].block is Slime)
                {
                    leftORrightORupORdown = "ObstacleFoamAppear-FX-Up";
                }
            }

            GameObject eff = null;
            if (leftORrightORupORdown != null)
            {
                SoundPlay.PlaySFX("item_bubble");
                eff = EffectManager.Instance().GetFightEffect("ObstacleFoamAppear-FX");
                eff.transform.SetParent(this.transform);
                eff.transform.localScale = Vector3.one;
                eff.transform.localPosition = Vector3.zero;
                eff.transform.Find(leftORrightORupORdown).gameObject.SetActive(true);
            }
            else
            {
                eff = EffectManager.Instance().GetFightEffect("ObstacleFoamAppear-FX");
                eff.transform.SetParent(this.transform);
                eff.transform.localScale = Vector3.one;
                eff.transform.localPosition = Vector3.zero;
                eff.transform.Find("ObstacleFoamAppear-FX-Down").gameObject.SetActive(true);
            }

            if (slot != null)
            {
                slot.SetRenderOrderLayer(transform, slot.y);
            }
        }
    }

    public override void OnKill()
    {
        Project.onSlotContentPrepareToDestroy.RemoveListener(OnChipDestroyed);
    }

    public override bool CanItContainChip()
    {
        return false;
    }

    public bool CanBeSetInNewSlot(LevelDesign profile, SlotSettings slot)
    {
        return false;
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

        // Each qualifying chip destroyed within one step triggers its own hit.
        if (content is IChip && slot.position.FourSideDistanceTo(content.slot.position) <= 1)
        {
            this.slot.HitAndScore(HitReason.Unknown);
        }
    }

    public override int Hit(HitReason reason, ILiveContent from = null)
    {
        // The flag is set whatever base.Hit returns.
        crushed = true;
        return base.Hit(reason);
    }

    public IEnumerator Destroying()
    {
        // Like the other obstacles, it resets the rule's little-match counter before playing its
        // sound and effect.
        SessionInfo.current.rule.LittleMatchCount = 0;
        SoundPlay.PlaySFX("item_bubble_place");
        GameObject eff = EffectManager.Instance()
            .ShowFightOnceEffect("ObstacleFoamDisappear-FX", 1.2f);
        eff.transform.SetParent(slot.transform);
        eff.transform.localScale = Vector3.one;
        eff.transform.localPosition = Vector3.zero;

        yield return 0;
    }

    public int destroyReward { get { return 1; } }

    public void OnSetupByContentInfo(Slot slot, SlotContent info)
    {
    }

    public void OnSetup(Slot slot)
    {
    }
}
