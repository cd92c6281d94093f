/*
 * A large block that spans several slots, holds a stack of layer objects and can't contain a chip.
 * Matched, non-bomb chips destroyed next to its main slot or any of its colony slots hit it. Each
 * layer change hides more objects from the front of the array and starts a shake animation, and
 * the animation's end event resets the shake flag. When no layers remain, it plays a final effect
 * instead.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.Linq;
using Solsalor.GameCore;

public class CanTower : IBlock , ILayered,IDestroyable,INeedToBeSetup,IBigSize {

    public GameObject[] layerObjects = null;
    Animator shakeAnimator;
    internal int _size=2;//default value

    public override bool CanItContainChip() {
        return false;
    }
    public override void Initialize() {
        base.Initialize();
        Project.onSlotContentPrepareToDestroy.AddListener(OnContentDestroyed);

        shakeAnimator = transform.Find("Icon").GetComponent<Animator>();
        AnimEnd animEnd = transform.Find("Icon").GetComponent<AnimEnd>();
        // The animation's end callback clears isShake, ending the shake started in OnChangeLayer.
        animEnd.Action0 = () => {
            SetPlayShakeCancel();
        };
    }
    public override void OnKill() {
        Project.onSlotContentPrepareToDestroy.RemoveListener(OnContentDestroyed);
    }
    void SetPlayShakeCancel() {
        shakeAnimator.SetBool("isShake", false);
    }
    private void OnContentDestroyed(ISlotContent content) {
        if (content.hitReason != HitReason.Matching) {
            return;
        }
        if (content is IBomb) {
            return;
        }
        if (content is IChip && this.slot.position.FourSideDistanceTo(content.slot.position) <= 1) {
            this.slot.HitAndScore(HitReason.Unknown);
        }
        // Each colony slot is checked as well. A destroyed chip next to the main slot and to
        // colony slots hits the tower once for each adjacent slot.
        foreach (var item in slot.Colonies) {
            if (content is IChip && item.position.FourSideDistanceTo(content.slot.position) <= 1) {
                this.slot.HitAndScore(HitReason.Unknown);

            }
        }
    }

    public int GetSize() {
        return _size;
    }

    public int layer {get;set;}

    public int GetLayerCount() {
        // Counts the layer objects, not the current layer value.
        return layerObjects.Length;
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

    public override int Hit(HitReason hitReason, ILiveContent from = null) {
        // Forwards only the hit reason; the from argument is not passed on.
        return base.Hit(hitReason);
    }

    public void OnChangeLayer(int layer) {
        SessionInfo.current.rule.LittleMatchCount = 0;
        // Hides the first Length - layer objects. With 9 objects and layer 6, indices 0 to 2 are
        // hidden and 3 to 8 stay visible.
        for (int i = 0; i < layerObjects.Length - layer; i++) {
            layerObjects[i].SetActive(false);
        }
        if (layer > 0) {
            // While layers remain, the tower raises the prepare-to-destroy event with itself as
            // the content.
            Project.onSlotContentPrepareToDestroy.Invoke(this);
            shakeAnimator.SetBool("isShake", true);
        } else {
            GameObject eff = EffectManager.Instance().ShowFightOnceEffect("ObstaclePineapple-End-FX", 1.5f, true, null, -1);
            eff.transform.SetParent(slot.transform);
            eff.transform.localScale = Vector3.one;
            // The final effect is placed at layerObjects[4], so the array must hold at least five
            // objects.
            eff.transform.position = layerObjects[4].transform.position;
        }
    }
    public IEnumerator Destroying() {
        yield break;
    }

    public void OnSetup(Slot slot) {
        // The layer always starts at 9 here, whatever the level data says, and every layer object
        // is shown.
        layer = 9;
        transform.SetParent(slot.transform);
        // Offsets the tower by half a slot step right and down from its anchor slot.
        transform.localPosition = new Vector3(Project.main.slot_offset / 2, -Project.main.slot_offset / 2, 0);
        transform.localScale = Vector3.one;
        this.slot = slot;
        slot.AttachContent(this);
        for (int i = 0; i < layerObjects.Length; i++) {
            layerObjects[i].SetActive(true);
        }
    }

    public void Setup(Slot slot) {
        OnSetup(slot);
    }

    public void OnSetupByContentInfo(Slot slot, SlotContent info) {
        layer = 9;
        transform.SetParent(slot.transform);
        transform.localPosition = new Vector3(Project.main.slot_offset / 2, -Project.main.slot_offset / 2, 0);
        transform.localScale = Vector3.one;
        this.slot = slot;
        slot.AttachContent(this);
        for (int i = 0; i < layerObjects.Length; i++) {
            layerObjects[i].SetActive(true);
        }
    }
}
