/*
 * A colored balloon chip that pops when a matched chip of its own color is destroyed next to it.
 * Initialize subscribes OnChipDestroyed to the board-wide prepare-to-destroy event, and OnKill
 * removes that subscription. The handler filters out most destructions and hits the balloon's slot
 * only for an adjacent, same-colored, matched chip. Destroying then plays the break animation,
 * sound and a color-specific effect. The color comes from the level's content info, or at random
 * from the session color mask.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class ColorBalloon : IChip, IDestroyable, INeedToBeSetup, IGeneratedWithProbability, IColored, IGenerated {
    public override void Initialize() {
        base.Initialize();
        _iconTransform = transform.Find("Icon/RealIcon").GetComponent<Transform>();
        IconRenderer = transform.Find("Icon/RealIcon").GetComponent<SpriteRenderer>();
        // This handler sees every content destruction on the board, so it must stay paired with
        // the RemoveListener in OnKill.
        Project.onSlotContentPrepareToDestroy.AddListener(OnChipDestroyed);
        _iconTransform.GetComponent<SetSpriteColor>().SetColor(color, true);
    }

    public override void OnKill() {
        Project.onSlotContentPrepareToDestroy.RemoveListener(OnChipDestroyed);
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

    public int destroyReward {
        get {
            return 1;
        }
    }

    public IEnumerator Destroying() {
        SessionInfo.current.rule.LittleMatchCount = 0;
        animator.Play("LayerDown");
        SoundPlay.PlaySFX("G_monsterbroken", false, 0);
        // The effect is parented to the slot, then given unit scale and zero local position, so it
        // sits centered on the slot rather than following the balloon.
        GameObject ballon = EffectManager.Instance().ShowFightOnceEffect("ObstacleBallColorful-FX", 1.25f, true, null);
        ballon.transform.SetParent(slot.transform);
        ballon.transform.localScale = Vector3.one;
        ballon.transform.localPosition = Vector3.zero;
		// Only the child matching the current color is switched on. A color outside these six
		// leaves the effect with no colored child active.
		if (_color == ItemColor.Blue)
		{
			ballon.transform.Find("ObstacleBall-FX/BalloonBlue-S").gameObject.SetActive(true);
		}
		else if (_color == ItemColor.Green)
		{
			ballon.transform.Find("ObstacleBall-FX/BalloonGreen-S").gameObject.SetActive(true);
		}
		else if (_color == ItemColor.Orange)
		{
			ballon.transform.Find("ObstacleBall-FX/BalloonOrange-S").gameObject.SetActive(true);
		}
		else if (_color == ItemColor.Purple)
		{
			ballon.transform.Find("ObstacleBall-FX/BalloonPurple-S").gameObject.SetActive(true);
		}
		else if (_color == ItemColor.Red)
		{
			ballon.transform.Find("ObstacleBall-FX/BalloonRed-S").gameObject.SetActive(true);
		}
		else if (_color == ItemColor.Yellow)
		{
			ballon.transform.Find("ObstacleBall-FX/BalloonYellow-S").gameObject.SetActive(true);
		}
		// The coroutine ends at once, and the animation and effect run on their own.
		yield break;
    }

    /// <summary>
    /// Ignored cases are: destructions while this balloon is already being destroyed, its own
    /// destruction, non-matching hits, bombs, stone chips, and a balloon with no slot or inside a
    /// cage.
    /// </summary>
    void OnChipDestroyed(ISlotContent content) {
        if (destroying)
            return;

        if (content == this)
            return;

        if (content.hitReason != HitReason.Matching)
            return;

        if (content is IBomb)
            return;

        if (content is StoneChip)
            return;

        if (slot == null || slot.cage != null)
            return;

        // For example, a red chip matched at FourSideDistanceTo 1 from a red balloon hits the
        // balloon's slot. A blue chip in the same place does nothing.
        if (content is IChip && slot.position.FourSideDistanceTo(content.slot.position) <= 1) {
            if (content is IColored && (content as IColored).color == color)
                slot.HitAndScore(HitReason.Unknown);
        }
    }

    /// <summary>
    /// Level data fixes the color through Repaint, while OnSetup below picks a random one instead.
    /// </summary>
    public void OnSetupByContentInfo(Slot slot, SlotContent info) {
        ISlotContent.Repaint(this, info["color"].ItemColor);
    }
    
    public int destroyLayerReward {
        get {
            return 1;
        }
    }

    public void OnSetup(Slot slot) {
        ISlotContent.Repaint(this, Solsalor.GameCore.Utils.GetRandom(SessionInfo.current.colorMask.Values));
    }
}
