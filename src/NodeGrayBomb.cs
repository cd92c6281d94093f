/*
 * A color bomb that, when mixed, draws lightning lines from its slot to every target slot and then
 * hits all targets with the BombExplosion reason. Targets are all chips of one color, or every
 * destroyable content when it is mixed with another NodeBomb. When it is mixed with a bomb that
 * has an original, that bomb is passed to EmitBomb for each target first. Mixing runs as a
 * coroutine with fixed waits, occupies the combine slots for most of its run and removes its
 * effects at the end.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Solsalor.GameCore;

public class NodeGrayBomb : NodeBomb , IColored , INeedToBeSetup  {
    public NodeGrayBomb() {
    }

    public ItemColor color {
        get {
            return targetColor;
        }
        set {
            targetColor = value;
            // Every assignment also instantiates a DiscoBomb_ prefab named after the lowercased
            // color as a child of the bomb; for example, Red gives DiscoBomb_red.
            var obj = CommonSingleton<PrefabsManager>.Instance.GetPrefab("fighteffect", "DiscoBomb_" + value.ToString().ToLower());
            GameObject newObj = Instantiate(obj);
            newObj.transform.SetParent(transform);
            newObj.transform.localPosition = Vector3.zero;
        }
    }
    public override List<Slot> GetTargets(IChip secondChip) {
        targetColor = targetColor;
        // Mixed with another NodeBomb, it targets every active slot whose current content is
        // IDestroyable. Otherwise it targets only slots of the target color that hold an
        // IDefaultSlotContent chip.
        if (secondChip is NodeBomb) {
            return Slot.allActive.Values.Where(x => x.GetCurrentContent() is IDestroyable).ToList();
        }

        return Slot.allActive.Values.Where(x => x.color == targetColor && x.chip && x.chip is IDefaultSlotContent).ToList(); ;
    }

    public void OnSetup(Slot slot) {
        // Keeps a physical color that is already set and picks a random one only otherwise.
        if (!ItemColorUtils.IsPhysicalColor(targetColor)) {
            targetColor = SessionInfo.current.colorMask.Values.GetRandom();
            ISlotContent.Repaint(this, targetColor);
        }
    }

    public void OnSetupByContentInfo(Slot slot, SlotContent info) {
        targetColor = info["color"].ItemColor;
        ISlotContent.Repaint(this, targetColor);
    }

    public override IEnumerator Mixing(IChip secondChip, IChip clickChip, List<Slot> combineSlots) {
        bool immediate = false;

        // The color falls back in order: this bomb's own color, then the second chip's color, then
        // a random mask color.
        targetColor = colored == null ? ItemColor.Unknown : colored.color;
        if (!ItemColorUtils.IsPhysicalColor(targetColor) && secondChip && secondChip.colored != null)
            targetColor = secondChip.colored.color;
        if (!ItemColorUtils.IsPhysicalColor(targetColor))
            targetColor = SessionInfo.current.colorMask.Values.GetRandom();
        Transform parentTransform = null;
        if (secondChip) {
            // Effects start from the second chip's slot when that chip was the clicked one,
            // otherwise from this bomb's slot.
            if (clickChip && secondChip.Equals(clickChip)) {
                parentTransform = secondChip.slot.transform;
            } else {
                parentTransform = slot.transform;
            }
        } else {
            parentTransform = slot.transform;
        }
        
        if (combineSlots != null && combineSlots.Count > 0) {
            // The occupied combine slots are released after the 1 second wait that follows the
            // lines.
            Slot.occupy(combineSlots);
        }


        GameObject eff = EffectManager.Instance().ShowFightOnceEffect("DiscoBomb-FX", 1, false, null, -1);
        eff.transform.SetParent(parentTransform);
        eff.transform.localScale = Vector3.one;
        eff.transform.localPosition = Vector3.zero;
        if (targetColor == ItemColor.Blue) {
            eff.transform.Find("GameObject/blue").gameObject.SetActive(true);
        } else if (targetColor == ItemColor.Green) {
            eff.transform.Find("GameObject/green").gameObject.SetActive(true);
        } else if (targetColor == ItemColor.Orange) {
            eff.transform.Find("GameObject/orange").gameObject.SetActive(true);
        } else if (targetColor == ItemColor.Purple) {
            eff.transform.Find("GameObject/purple").gameObject.SetActive(true);
        } else if (targetColor == ItemColor.Red) {
            eff.transform.Find("GameObject/red").gameObject.SetActive(true);
        } else if (targetColor == ItemColor.Yellow) {
            eff.transform.Find("GameObject/yellow").gameObject.SetActive(true);
        }
        IChip bombReference = null;
        // Only a bomb second chip with an original provides a reference, and that reference is
        // passed to EmitBomb for each target.
        if (secondChip && secondChip is IBomb && secondChip.original) {
            bombReference = secondChip.original.GetComponent<IChip>();
        }
        List<Slot> targets = GetTargets(secondChip);
        // Leaves the two mixed chips' own slots out of the targets.
        if (secondChip)
            targets.Remove(secondChip.slot);
        
        targets.Remove(slot);
        
        Vector3 position = this.transform.position;

        if (!immediate)
            yield return new WaitForSeconds(0.3f);

        List<GameObject> listEffectLine = new List<GameObject>();
        foreach (Slot target in targets) {
            // Slots whose chip is already destroying, or that hold no chip, get no line.
            if (target.chip && target.chip.destroying) {
                continue;
            }
            if (!target.chip) {
                continue;
            }
            GameObject effLine = EffectManager.Instance().ShowFightOnceEffect("LightningNodeEffect", 1, false, null, -1);
            listEffectLine.Add(effLine);
            effLine.transform.SetParent(parentTransform);
            effLine.transform.localPosition = Vector3.zero;
            // Each line starts at zero Y scale at the origin and grows to dis / 2.74 over a random
            // 0.1 to 0.3 seconds, rotated to face its target.
            effLine.transform.localScale = new Vector3(1, 0, 1);
            effLine.transform.eulerAngles = new Vector3(0f, 0f, -GetAngle(parentTransform.position, target.transform.position));
            float dis = Vector2.Distance(parentTransform.position, target.transform.position);
            SoundPlay.PlaySFX("bonus_magnet");
            effLine.transform.DOScaleY(dis / 2.74f, UnityEngine.Random.Range(0.1f, 0.3f)).OnComplete(() => {
                
                if (target.chip is SimpleChip) {
                    target.chip.animator.Play("NodeGrayFlashing");
                }
                GameObject hitEff = EffectManager.Instance().ShowFightOnceEffect("LightningNodeEffect-SimpleChip", 1, false, (go) => { }, -1);
                listEffectLine.Add(hitEff);
                hitEff.transform.SetParent(target.transform);
                hitEff.transform.localScale = Vector3.one;
                hitEff.transform.localPosition = new Vector3(0, 0, 10);

                // The synthesis effect shows on each target unless the second chip is a
                // SimpleChip.
                if (!(secondChip is SimpleChip) || secondChip == null) {
                    GameObject synthesisEff = EffectManager.Instance().ShowFightOnceEffect("PropsSynthesis-FX", 0.7f, true, null, -1);
                    synthesisEff.transform.SetParent(target.transform);
                    synthesisEff.transform.localScale = Vector3.one;
                    synthesisEff.transform.localPosition = Vector3.zero;
                }
            });
            if (!immediate) {
                // The 0.07 second pause staggers the lines, and the bomb is emitted on each target
                // after that pause.
                yield return new WaitForSeconds(0.07f);
            }
            if (bombReference) {
                EmitBomb(target, bombReference, targetColor);
            }
        }
        if (!immediate) {
            yield return new WaitForSeconds(1);
        }
        if (combineSlots != null && combineSlots.Count > 0) {
            Slot.release(combineSlots);
        }
        if (bombReference) {
            // With a bomb reference, the lines and the main effect are removed before the
            // explosion.
            foreach (var item in listEffectLine) {
                GameObject.Destroy(item);
            }
            listEffectLine.Clear();
            GameObject.Destroy(eff);
        }
        GameObject explosionEff = EffectManager.Instance().ShowFightOnceEffect("LightningExplosionEffect", 1, true, null, -1);
        explosionEff.transform.SetParent(parentTransform);
        explosionEff.transform.localScale = Vector3.one;
        explosionEff.transform.localPosition = Vector3.zero;

        // Collects the chips before any hits, so the loop below works on the chips present now and
        // skips empty, destroying or slot-less ones.
        List<ISlotContent> chipList = new List<ISlotContent>();
        foreach (var item in targets) {
            chipList.Add(item.chip);
        }
        SoundPlay.PlaySFX("bonus_magnet-bomb");
        foreach (ISlotContent target in chipList) {
            if (target == null) {
                continue;
            }
            if (target && target.destroying) {
                continue;
            }
            if (target.slot == null) {
                continue;
            }
            target.slot.HitAndScore(HitReason.BombExplosion, null);
            if (bombReference && target && !immediate) {
                // With a bomb reference, targets are hit 0.35 seconds apart; otherwise they are
                // all hit without a pause.
                yield return new WaitForSeconds(0.35f);
            }
        }
        foreach (var item in listEffectLine) {
            GameObject.Destroy(item);
        }
        listEffectLine.Clear();
        GameObject.Destroy(eff);

        yield return new WaitForSeconds(0.25f	);
    }
    /// <summary>
    /// Returns the clockwise angle in degrees from straight up to the direction from a to b,
    /// between -180 and 180, and the caller negates it for the z rotation. Example: b - a = (1, -1)
    /// gives atan(-1) = -45, plus 180, which is 135. Straight up reaches the final formula and
    /// gives 0.
    /// </summary>
    private float GetAngle(Vector3 a, Vector3 b) {
        b.x = b.x - a.x;
        b.y = b.y - a.y ;
        float c = 0;
        if (b.x == 0 && b.y == 0) {
            return 0;
        } else {
            if (b.x > 0 && b.y > 0) {
                c = 0;
            } else if (b.x > 0 && b.y == 0) {
                return 90;
            } else if (b.x > 0 && b.y < 0) {
                c = 180;
            } else if (b.x == 0 && b.y < 0) {
                return 180;
            } else if (b.x < 0 && b.y < 0) {
                c = -180;
            } else if (b.x < 0 && b.y == 0) {
                return -90;
            } else if (b.x < 0 && b.y > 0) {
                c = 0;
            }
        }
        return Mathf.Atan(b.x / b.y) * Mathf.Rad2Deg + c;

    }

}
