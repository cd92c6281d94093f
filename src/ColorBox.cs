/*
 * A colored, multi-layer block that cannot hold a chip. Initialize tints the icon and every layer
 * object with the box color and subscribes to the board-wide prepare-to-destroy event; OnKill
 * unsubscribes. Each matched, non-bomb chip of the same color destroyed next to the box hits its
 * slot. OnChangeLayer then plays the break sound and, for the last two layers, a colored wood
 * effect. It also shows only the layer object for the remaining layer count. Level data sets the
 * layer and color through OnSetupByContentInfo before the layer visuals are first refreshed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class ColorBox : IBlock, ILayered, IDestroyable, INeedToBeSetup {
    public override void Initialize() {
        base.Initialize();
        // Paired with the RemoveListener in OnKill, because the handler reacts to every
        // destruction on the board.
        Project.onSlotContentPrepareToDestroy.AddListener(OnContentDestroyed);
        IconRenderer = transform.Find("Icon/RealIcon").GetComponent<SpriteRenderer>();
        iconColor.SetColor(color, true);
        foreach(GameObject obj in layerObjects) {
            obj.GetComponent<SetSpriteColor>().SetColor(color, true);
        }
    }

    public override void OnKill() {
        Project.onSlotContentPrepareToDestroy.RemoveListener(OnContentDestroyed);
    }

    /// <summary>
    /// Unlike ColorBalloon, this filter does not skip stone chips and has no self or
    /// already-destroying check.
    /// </summary>
    void OnContentDestroyed(ISlotContent content) {
        if (content.hitReason != HitReason.Matching)
            return;

        if (content is IBomb)
            return;

        if (slot == null || slot.cage != null)
            return;

        if (content is IChip && slot.position.FourSideDistanceTo(content.slot.position) <= 1) {
            if (content is IColored && (content as IColored).color == color)
                slot.HitAndScore(HitReason.Unknown);
        }
    }

    /// <summary>
    /// Backed by the public _layer field, so the count set here and the one set on the field are
    /// the same value.
    /// </summary>
    public int layer {
        get {
            return _layer;
        }
        set {
            _layer = value;
        }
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

    public int _layer;
    public SetSpriteColor iconColor;
    public GameObject[] layerObjects;
    public override bool CanItContainChip() {
        return false;
    }

    /// <summary>
    /// This is the number of layer objects, not the layers still remaining.
    /// </summary>
    public int GetLayerCount() {
        return layerObjects.Length;
    }

    /// <summary>
    /// The layer argument is the count left after the hit. Layer 1 plays the double-box effect,
    /// layer 0 the single-box break effect, and other values play no effect.
    /// </summary>
    public void OnChangeLayer(int layer) {
        animator.Play("LayerDown");
        SessionInfo.current.rule.LittleMatchCount = 0;
		// Sound and effects play only when the slot's block is a ColorBox.
		if (slot.block && slot.block is ColorBox)
		{
			//播放箱子声音
			SoundPlay.PlaySFX("liqourice_lock_broken", false, 0);
			if (layer == 0)
			{
				GameObject box = EffectManager.Instance().ShowFightOnceEffect("ObstacleWoodColour-FX", 1.25f, true, null);
				box.transform.SetParent(slot.transform);
				box.transform.localScale = Vector3.one;
				box.transform.localPosition = Vector3.zero;
				if (_color == ItemColor.Blue)
				{
					box.transform.Find("ObstacleWood-FX/Blue").gameObject.SetActive(true);
				}
				else if (_color == ItemColor.Green)
				{
					box.transform.Find("ObstacleWood-FX/Green").gameObject.SetActive(true);
				}
				else if (_color == ItemColor.Orange)
				{
					box.transform.Find("ObstacleWood-FX/Orange").gameObject.SetActive(true);
				}
				else if (_color == ItemColor.Purple)
				{
					box.transform.Find("ObstacleWood-FX/Purple").gameObject.SetActive(true);
				}
				else if (_color == ItemColor.Red)
				{
					box.transform.Find("ObstacleWood-FX/Red").gameObject.SetActive(true);
				}
				else if (_color == ItemColor.Yellow)
				{
					box.transform.Find("ObstacleWood-FX/Yellow").gameObject.SetActive(true);
				}
			}
			else if (layer == 1)
			{
				// The double effect uses the same ObstacleWood-FX child paths as the single one,
				// so both prefabs must share that layout.
				GameObject box = EffectManager.Instance().ShowFightOnceEffect("ObstacleWoodColour-Double-FX", 1.25f, true, null);
				box.transform.SetParent(slot.transform);
				box.transform.localScale = Vector3.one;
				box.transform.localPosition = Vector3.zero;
				if (_color == ItemColor.Blue)
				{
					box.transform.Find("ObstacleWood-FX/Blue").gameObject.SetActive(true);
				}
				else if (_color == ItemColor.Green)
				{
					box.transform.Find("ObstacleWood-FX/Green").gameObject.SetActive(true);
				}
				else if (_color == ItemColor.Orange)
				{
					box.transform.Find("ObstacleWood-FX/Orange").gameObject.SetActive(true);
				}
				else if (_color == ItemColor.Purple)
				{
					box.transform.Find("ObstacleWood-FX/Purple").gameObject.SetActive(true);
				}
				else if (_color == ItemColor.Red)
				{
					box.transform.Find("ObstacleWood-FX/Red").gameObject.SetActive(true);
				}
				else if (_color == ItemColor.Yellow)
				{
					box.transform.Find("ObstacleWood-FX/Yellow").gameObject.SetActive(true);
				}
			}
		}

		// Only index layer − 1 stays visible. For example, layer 2 shows layerObjects[1], and
		// layer 0 hides them all.
		for (int i=0;i<layerObjects.Length;i++) {
            if (i == layer - 1) {
                layerObjects[i].SetActive(true);
            } else {
                layerObjects[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Destroying forces the layer-0 path, which plays the final break effect and hides every layer
    /// object.
    /// </summary>
    public IEnumerator Destroying() {
        OnChangeLayer(0);
        yield break;
    }
    ItemColor _color = ItemColor.Blue;
    public ItemColor color {
        get {
            return _color;
        }
        set {
            _color = value;
        }
    }
    /// <summary>
    /// The color read here overwrites the tint applied in Initialize, so the icon and all layer
    /// objects are tinted again.
    /// </summary>
    public void OnSetupByContentInfo(Slot slot, SlotContent info) {
        layer = info["layer"].Int;
        color = info["color"].ItemColor;

        iconColor.SetColor(color, true);
        foreach(GameObject obj in layerObjects) {
            obj.GetComponent<SetSpriteColor>().SetColor(color, true);
        }

        for (int i = 0; i < layerObjects.Length; i++) {
            if (i == layer - 1) {
                layerObjects[i].SetActive(true);
            } else {
                layerObjects[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// This only refreshes which layer object is visible, using the current layer, and leaves the
    /// color unchanged.
    /// </summary>
    public void OnSetup(Slot slot) {
        for (int i = 0; i < layerObjects.Length; i++) {
            if (i == layer - 1) {
                layerObjects[i].SetActive(true);
            } else {
                layerObjects[i].SetActive(false);
            }
        }
    }

	public override int Hit(HitReason reason, ILiveContent from = null)
	{
		// The hit reason is forwarded, but the source is always dropped, so the base class never
		// sees which content caused the hit.
		return base.Hit(reason, null);
	}
}
