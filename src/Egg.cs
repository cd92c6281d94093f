/*
 * An egg chip with layers and no fixed color at the start. The first matched, colored chip
 * destroyed next to it sets its color and hits it, and after that only matches of that same color
 * hit it. OnChangeLayer shows the layer object for the remaining count. If the egg reaches layer 1
 * while still colorless, it gets a random session color. At layers 1 and 0 it plays a
 * color-specific effect and swaps the box1 sprite from colorList. Level data supplies only the
 * starting layer, never the color.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class Egg : IChip, ILayered, IDestroyable, INeedToBeSetup {
    public GameObject[] layerObjects;
    public override void Initialize() {
        base.Initialize();
        _iconTransform = transform.Find("Icon/RealIcon").GetComponent<Transform>();
        IconRenderer = transform.Find("Icon/RealIcon").GetComponent<SpriteRenderer>();
        Project.onSlotContentPrepareToDestroy.AddListener(OnContentDestroyed);
    }

    public override void OnKill() {
        Project.onSlotContentPrepareToDestroy.RemoveListener(OnContentDestroyed);
    }

    public int layer {
        get;
        set;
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

    /// <summary>
    /// Unlike ColorBox, this returns the current layer value rather than the number of layer
    /// objects.
    /// </summary>
    public int GetLayerCount() {
        return layer;
    }

    /// <summary>
    /// Stays Unknown until the first qualifying adjacent match or until the egg reaches layer 1.
    /// </summary>
    ItemColor eggColor = ItemColor.Unknown;
	/// <summary>
	/// Indexed by color in the order Red, Green, Blue, Yellow, Purple, Orange, so it needs at least
	/// six sprites.
	/// </summary>
	public System.Collections.Generic.List<Sprite> colorList;
	void OnContentDestroyed(ISlotContent content) {
        if (content.hitReason != HitReason.Matching)
            return;

        if (content is IBomb)
            return;

        if (slot == null || slot.cage != null)
            return;

        if (content is IChip && slot.position.FourSideDistanceTo(content.slot.position) <= 1) {
            // A colorless egg takes the color of the first adjacent colored match, and that match
            // also counts as a hit. A chip without a color leaves the egg untouched.
            if (eggColor == ItemColor.Unknown) {
                if (content is IColored) {
                    eggColor = (content as IColored).color;
                    slot.HitAndScore(HitReason.Unknown);
                }
            } else if (content is IColored && (content as IColored).color == eggColor)
                slot.HitAndScore(HitReason.Unknown);
        }
    }

    /// <summary>
    /// Destroying forces the layer-0 path, which hides all layer objects and plays the disappear
    /// effect if a color is known.
    /// </summary>
    public IEnumerator Destroying() {
        OnChangeLayer(0);
        yield break;
    }

    public void OnChangeLayer(int layer) {
        SessionInfo.current.rule.LittleMatchCount = 0;
        // Only index layer − 1 is shown. For example, layer 1 shows layerObjects[0], and layer 0
        // hides everything.
        for (int i = 0; i < layerObjects.Length; i++) {
            if (i == layer - 1) {
                layerObjects[i].SetActive(true);
            } else {
                layerObjects[i].SetActive(false);
            }
        }
        // This ensures the egg has a color by its last layer, even if no match ever set one.
        if (layer == 1 && eggColor == ItemColor.Unknown) {
            eggColor = Solsalor.GameCore.Utils.GetRandom(SessionInfo.current.colorMask.Values);
        }
        if(eggColor != ItemColor.Unknown) {
            GameObject egg = null;
            // The layer-1 color effect is parented to the egg and lasts 0.25, while the layer-0
            // disappear effect is parented to the slot and lasts 1.5.
            if (layer == 1) {
                egg = EffectManager.Instance().ShowFightOnceEffect("ObstacleEggColor-FX",0.25f, false, null);
                egg.transform.SetParent(transform);
                egg.transform.localScale = Vector3.one;
                egg.transform.localPosition = Vector3.zero;
            } else if(layer == 0) {
                egg = EffectManager.Instance().ShowFightOnceEffect("ObstacleEggDisappear-FX", 1.5f, false, null);
                egg.transform.SetParent(slot.transform);
                egg.transform.localScale = Vector3.one;
                egg.transform.localPosition = Vector3.zero;
            }
			if (eggColor == ItemColor.Red)
			{
				if (layer == 1)
				{
					egg.transform.Find("ObstacleEggColor-EggRed").gameObject.SetActive(true);
				}
				else if (layer == 0)
				{
					egg.transform.Find("ObstacleEggDisappear-EggRed").gameObject.SetActive(true);
				}
				// Each color branch also swaps the box1 sprite to the colorList entry for that
				// color.
				transform.Find("Icon/layers/box1").GetComponent<SpriteRenderer>().sprite = colorList[0];
			}
			else if (eggColor == ItemColor.Green)
			{
				if (layer == 1)
				{
					egg.transform.Find("ObstacleEggColor-EggGreen").gameObject.SetActive(true);
				}
				else if (layer == 0)
				{
					egg.transform.Find("ObstacleEggDisappear-EggGreen").gameObject.SetActive(true);
				}
				transform.Find("Icon/layers/box1").GetComponent<SpriteRenderer>().sprite = colorList[1];
			}
			else if (eggColor == ItemColor.Blue)
			{
				if (layer == 1)
				{
					egg.transform.Find("ObstacleEggColor-EggBlue").gameObject.SetActive(true);
				}
				else if (layer == 0)
				{
					egg.transform.Find("ObstacleEggDisappear-EggBlue").gameObject.SetActive(true);
				}
				transform.Find("Icon/layers/box1").GetComponent<SpriteRenderer>().sprite = colorList[2];
			}
			else if (eggColor == ItemColor.Yellow)
			{
				if (layer == 1)
				{
					egg.transform.Find("ObstacleEggColor-EggYellow").gameObject.SetActive(true);
				}
				else if (layer == 0)
				{
					egg.transform.Find("ObstacleEggDisappear-EggYellow").gameObject.SetActive(true);
				}
				transform.Find("Icon/layers/box1").GetComponent<SpriteRenderer>().sprite = colorList[3];
			}
			else if (eggColor == ItemColor.Purple)
			{
				if (layer == 1)
				{
					egg.transform.Find("ObstacleEggColor-EggPurple").gameObject.SetActive(true);
				}
				else if (layer == 0)
				{
					egg.transform.Find("ObstacleEggDisappear-EggPurple").gameObject.SetActive(true);
				}
				transform.Find("Icon/layers/box1").GetComponent<SpriteRenderer>().sprite = colorList[4];
			}
			else if (eggColor == ItemColor.Orange)
			{
				if (layer == 1)
				{
					egg.transform.Find("ObstacleEggColor-EggOrange").gameObject.SetActive(true);
				}
				else if (layer == 0)
				{
					egg.transform.Find("ObstacleEggDisappear-EggOrange").gameObject.SetActive(true);
				}
				transform.Find("Icon/layers/box1").GetComponent<SpriteRenderer>().sprite = colorList[5];
			}
		}
    }

    /// <summary>
    /// Only the layer is read from level data, so the egg starts colorless and its layer objects
    /// are refreshed to match.
    /// </summary>
    public void OnSetupByContentInfo(Slot slot, SlotContent info) {
        layer = info["layer"].Int;
        for (int i = 0; i < layerObjects.Length; i++) {
            if (i == layer - 1) {
                layerObjects[i].SetActive(true);
            } else {
                layerObjects[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Nothing is set up here; the color is decided later, during play.
    /// </summary>
    public void OnSetup(Slot slot) {
    }


}
