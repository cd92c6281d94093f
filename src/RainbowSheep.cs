/*
 * A multi-layer block of size 2 that holds no chip, takes damage only from bomb explosions and
 * boosters, and shows one child object for its current layer. Setup attaches it to a slot at layer
 * 3 with a half-slot offset, and each layer change swaps the visible layer object and plays a
 * stone effect. A hit source is remembered in privBombs so it can damage the sheep only once until
 * RainbowSheepReaction clears the list. Its listener for content about to be destroyed does
 * nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Solsalor.GameCore;
using Random = UnityEngine.Random;

public class RainbowSheep : IBlock, ILayered, IDestroyable, INeedToBeSetup, IBigSize
{
    public GameObject[] layerObjects;
    /// <summary>
    /// Returned by GetSize; nothing in this class changes it.
    /// </summary>
    int _size = 2;

    /// <summary>
    /// Sources that have already damaged the sheep; Hit ignores any source already listed here.
    /// </summary>
    public List<ILiveContent> privBombs = new List<ILiveContent>();

    public override bool CanItContainChip()
    {
        return false;
    }

    public override void Initialize()
    {
        base.Initialize();
        
        Project.onSlotContentPrepareToDestroy.AddListener(OnContentDestroyed);
    }

    public override void OnKill()
    {
        Project.onSlotContentPrepareToDestroy.RemoveListener(OnContentDestroyed);
    }

    void OnContentDestroyed(ISlotContent content)
    {
    }

    public int GetSize() => _size;

    public int layer { get; set; }

    public int GetLayerCount()
    {
        return layerObjects.Length;
    }

    public int destroyReward { get { return 3; } }

    public int destroyLayerReward { get { return 1; } }

    /// <summary>
    /// Only BombExplosion or Booster with a non-null source can do damage; any other reason, a null
    /// source, or a repeated source returns 0. The source is not passed on to base.Hit.
    /// </summary>
    public override int Hit(HitReason hitReason, ILiveContent from = null)
    {
        if (hitReason == HitReason.BombExplosion && from != null)
        {
            if (privBombs.Contains(from) == false)
            {
                privBombs.Add(from);
                return base.Hit(hitReason);
            }
        }
        else if (hitReason == HitReason.Booster && from != null)
        {
            if (privBombs.Contains(from) == false)
            {
                privBombs.Add(from);
                return base.Hit(hitReason);
            }
        }

        return 0;
    }

    public void OnChangeLayer(int layer)
    {
        SessionInfo.current.rule.LittleMatchCount = 0;
        for (int i = 0; i < layerObjects.Length; i++)
        {
            // Layer n shows layerObjects[n - 1], so layer 3 shows index 2; layer 0 matches no
            // index, so every layer object is hidden.
            if (i == layer - 1)
                layerObjects[i].SetActive(true);
            else
                layerObjects[i].SetActive(false);
        }

        GameObject eff = EffectManager.Instance().ShowFightOnceEffect("ObstacleStone-FX", 1.5f);
        eff.transform.SetParent(slot.transform);
        eff.transform.localScale = Vector3.one;
        eff.transform.localPosition = Vector3.zero;
    }

    public IEnumerator Destroying()
    {
        OnChangeLayer(0);
        yield break;
    }

    public void OnSetup(Slot slot)
    {
        layer = 3;

        transform.SetParent(slot.transform);
        // Moves the sheep half a slot offset right and down from the slot's origin.
        transform.localPosition = new Vector3(
            MonoBehaviourAssistant<Project>.main.slot_offset / 2, -MonoBehaviourAssistant<Project>.main.slot_offset / 2, 0);
        transform.localScale = Vector3.one;

        this.slot = slot;
        slot.AttachContent(this);
        
        
        for (int i = 0; i < layerObjects.Length; i++)
        {
            if (i == layer - 1)
                layerObjects[i].SetActive(true);
            else
                layerObjects[i].SetActive(false);
        }
    }

    public void Setup(Slot slot)
    {
        OnSetup(slot);
    }

    public void OnSetupByContentInfo(Slot slot, SlotContent info)
    {
        layer = 3;

        transform.SetParent(slot.transform);
        transform.localPosition = new Vector3(
            MonoBehaviourAssistant<Project>.main.slot_offset / 2, -MonoBehaviourAssistant<Project>.main.slot_offset / 2, 0);
        transform.localScale = Vector3.one;

        this.slot = slot;
        slot.AttachContent(this);
        
        for (int i = 0; i < layerObjects.Length; i++)
        {
            if (i == layer - 1)
                layerObjects[i].SetActive(true);
            else
                layerObjects[i].SetActive(false);
        }

        // Unlike OnSetup, this path also raises each layer renderer's sorting order by slot.y +
        // 10, added to the existing value: with slot.y = 3, an order of 5 becomes 18, and a second
        // call would add again.
        foreach (GameObject go in layerObjects)
        {
            var render= go.GetComponent<SpriteRenderer>();
            render.sortingOrder += slot.y + 10;
        }


    }
}
