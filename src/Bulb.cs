/*
 * A layered chip that loses a layer whenever a matched, non-bomb chip is destroyed within a
 * four-side distance of 1. It shows only the one layer object that matches its current layer, and
 * hides all of them when it is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;


public class Bulb : IChip, ILayered,IDestroyable,INeedToBeSetup {

    public int layer { get; set; }
    public GameObject[] layerObjects = null;

    public override void Initialize() {
        base.Initialize();
        _iconTransform = transform.Find("Icon/RealIcon").GetComponent<Transform>();
        IconRenderer = transform.Find("Icon/RealIcon").GetComponent<SpriteRenderer>();
        Project.onSlotContentPrepareToDestroy.AddListener(OnContentDestroyed);
        
    }
    public override void OnKill() {
        Project.onSlotContentPrepareToDestroy.RemoveListener(OnContentDestroyed);
    }

    public int destroyReward {
        get {
            return 3;
        }
    }
    public int destroyLayerReward {
        get {
            return 1;
        }
    }
    public int GetLayerCount() {
        return layer;
    }
    private void OnContentDestroyed(ISlotContent content) {
        if (content.hitReason != HitReason.Matching) {
            return;
        }
        if (content is IBomb) {
            return;
        }
        if (content is IChip && this.slot.position.FourSideDistanceTo(content.slot.position) <= 1) {
            // The bulb hits its own slot through HitAndScore rather than hitting itself directly.
            this.slot.HitAndScore(HitReason.Unknown);
        }
    }
    public IEnumerator Destroying() {
        // Layer 0 matches no index in OnChangeLayer, so every layer object is hidden before the
        // break effect plays.
        OnChangeLayer(0);
        SoundPlay.PlaySFX("liqourice_lock_broken");
        GameObject eff = EffectManager.Instance().ShowFightOnceEffect("ObstacleLightBroken-FX", 1.25f, true, null, -1);
        eff.transform.SetParent(slot.transform);
        eff.transform.localScale = Vector3.one;
        eff.transform.localPosition = Vector3.zero;
        yield break;
    }

    public void OnChangeLayer(int layer) {
        // Clears the LittleMatchCount rule counter on every layer change.
        SessionInfo.current.rule.LittleMatchCount = 0;
        for (int i = 0; i < layerObjects.Length; i++) {
            // Only index layer - 1 stays active. For example, layer 3 shows layerObjects[2] and
            // hides the rest.
            if (i == layer - 1) {
                layerObjects[i].SetActive(true);
            } else {
                layerObjects[i].SetActive(false);
            }
        }
    }

    public void OnSetupByContentInfo(Slot slot, SlotContent info) {
        // Applies the same visibility rule as OnChangeLayer to the layer read from level data,
        // without touching LittleMatchCount.
        layer = info["layer"].Int;
        for (int i = 0; i < layerObjects.Length; i++) {
            if (i == layer - 1) {
                layerObjects[i].SetActive(true);
            } else {
                layerObjects[i].SetActive(false);
            }
        }
    }

    public void OnSetup(Slot slot) {
        
    }
}
