/*
 * A colored chip that ChangeColorReaction repaints with a new color each time it runs. It takes
 * its first color from level data, or at random from the level's color mask. It is never placed
 * into newly created slots. When destroyed, it adds one score point and a particle effect tinted
 * to its color.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Solsalor.GameCore;

public class ChangeColorChip : IChip,IColored, IDestroyable , IDefaultSlotContent , INeedToBeSetup, IShuffled {
    ItemColor _color;
    public ItemColor color {
		get {
            return _color;
        }
        set {
            _color = value;
        }
	}
    public int destroyReward {
        get {
            return 1;
        }
    }
    public override void Initialize() {
        base.Initialize();
        this.IconRenderer = transform.Find("Icon/RealIcon").GetComponent<SpriteRenderer>();
        _iconTransform = transform.Find("Icon/RealIcon").GetComponent<Transform>();
    }

    public IEnumerator Destroying() {
        // While combining, the chip only waits 0.32 seconds and skips both the score point and the
        // effect.
        if (combinating) {
            yield return new WaitForSeconds(0.32f);
            yield break;
        }
        SessionInfo.current.AddScorePoint(1);
        GameObject eff = EffectManager.Instance().ShowFightOnceEffect("SimpleChip-Dis-FX", 1.25f, true, null, -1);
        eff.transform.SetParent(slot.transform);
        eff.transform.localScale = Vector3.one;
        eff.transform.localPosition = Vector3.zero;
        ParticleSystem ps = eff.transform.Find("SimpleChip-Dis-FX/lizi").GetComponent<ParticleSystem>();
        // Colors other than these six leave the particle start color at its prefab value.
        if (color == ItemColor.Blue) {
            ps.startColor = new Color32(17, 175, 253, 255);
        } else if (color == ItemColor.Red) {
            ps.startColor = new Color32(255, 37, 0, 255);
        } else if (color == ItemColor.Green) {
            ps.startColor = new Color32(36, 206, 14, 255);
        } else if (color == ItemColor.Orange) {
            ps.startColor = new Color32(255, 100, 0, 255);
        } else if (color == ItemColor.Purple) {
            ps.startColor = new Color32(206, 48, 216, 255);
        } else if (color == ItemColor.Yellow) {
            ps.startColor = new Color32(255, 237, 0, 255);
        }
        yield return 0;
    }

    public void OnSetupByContentInfo(Slot slot, SlotContent info) {
        ISlotContent.Repaint(this, info["color"].ItemColor);
    }

    public void OnSetup(Slot slot) {
        // Without level data, the color is a random pick from the level's color mask.
        ISlotContent.Repaint(this, SessionInfo.current.colorMask.Values.GetRandom());
    }

    /// <summary>
    /// Returning false keeps this chip out of newly created slots.
    /// </summary>
    public bool CanBeSetInNewSlot(LevelDesign profile, SlotSettings slot) {
        return false;
	}
}
