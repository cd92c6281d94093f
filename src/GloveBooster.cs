/*
 * Hits one tile. Only slots with a physical color, or with destroyable content that is not an
 * ingredient, are highlighted and accepted. After a tap, a hammer effect spawns under the first
 * booster icon and tweens onto the slot. The coroutine then waits on finish. OnFinish, the
 * effect's callback, shakes the slot's parent, hits the slot, clears the slot and booster mode and
 * sets finish, after which the hammer moves back near its start.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using Solsalor.GameCore;
using System.Linq;
using Solsalor.RoutineManager;

class GloveBooster : IMultipleUseBooster {
	private Slot slot = null;
	private bool finish = true;

	public override string FirstMessage() {
		return MonoBehaviourAssistant<LocalizationAssistant>.main[FirstMessageLocalizedKey()];
	}

	void OnClick(Slot slot) {
		this.slot = slot;
		EventManager.Fire(EventManagerType.BoosterLaunch);
	}

	public override IEnumerator Logic() {
		// An ingredient chip is excluded even when it is destroyable, unless the slot's color is
		// physical.
		List<Slot> targets = Slot.allActive.Values.Where(x => ItemColorUtils.IsPhysicalColor(x.color) ||
		(x.GetCurrentContent() is IDestroyable && !(x.GetCurrentContent() is IngredientChip))).ToList();
		targets.ForEach(x => {
			x.Highlight();
		});

		ControlAssistant.main.ChangeMode(ControlAssistant.ControlMode.Click);
		ControlAssistant.main.onClick += OnClick;

		while ((!slot || !targets.Contains(slot)) && !IsCanceled()) {
			yield return new WaitForSeconds(0.1f);
		}

		ControlAssistant.main.ChangeMode(ControlAssistant.ControlMode.Regular);
		ControlAssistant.main.onClick -= OnClick;

		targets.ForEach(x => {
			x.Unlight();
		});

		if (!IsCanceled()) {

			if (MonoSingleton<GuideManager>.Instance.currentGuideID == 10 && MonoSingleton<GuideManager>.Instance.guideStep == 1) {
				MonoSingleton<GuideManager>.Instance.NextBtnClickHandler();
			}

			BlastAnalytics.Analytics(BlastAnalytics.event_10013TB);
			EventManager.Fire(EventManagerType.UseGameBooster);

			Canvas menuCanvas = MonoBehaviourAwakeAssistant<LevelStart>.main.LevelMenuCanvas;

			// The icon's world position is converted to screen space through the menu canvas
			// camera, then back into a world point on the canvas plane through the fight effect
			// camera.
			Vector2 viewPos = menuCanvas.worldCamera.WorldToScreenPoint
				(MonoBehaviourAwakeAssistant<LevelStart>.main.levelBottom.boosterItems[0].transform.Find("BoosterIcon").position);
			Vector3 worldPoint;
			RectTransformUtility.ScreenPointToWorldPointInRectangle(menuCanvas.transform as RectTransform, viewPos, GameCamera.main.fightEffectCamera, out worldPoint);
			finish = false;
			GameObject effect = EffectManager.Instance().ShowFightOnceEffect("HammerAttack-FX", 2.12f, false, OnFinish, 17);
			effect.transform.SetParent(slot.transform);
			effect.transform.localScale = Vector3.one;
			effect.transform.position = worldPoint;
			// The hammer lands 0.2 units up and right of the slot over 0.53 seconds, overshooting
			// slightly with the OutBack ease.
			effect.transform.DOMove(slot.transform.position + new Vector3(0.2f, 0.2f, 0f), 0.53f).SetEase(Ease.OutBack);
			SoundPlay.PlaySFX("booster_01hammer01", false, 0, float.MaxValue, float.MaxValue, default);

			// finish was set false just above, so this holds until OnFinish sets it true again.
			yield return new WaitWithDelay(() => finish, 0f);
			yield return new WaitForSeconds(0.5f);
			effect.transform.DOMove(worldPoint + new Vector3(-0.5f, -0.2f), 0.53f);
		} else {
			slot = null;
			MonoBehaviourAssistant<BoosterAssistant>.main.boosterMode = null;
		}
	}

	void OnFinish(GameObject obj) {
		// slot is read here before it is cleared below, so the hit and reset must stay after the
		// shake is queued.
		Transform t = slot.transform.parent;

		var seq = DOTween.Sequence();
		// Four 0.05-second world moves, 0.2 seconds in total, leave the parent at the origin.
		seq.Append(t.DOMove(new Vector3(0.077f, -0.170f), 0.05f));
		seq.Append(t.DOMove(new Vector3(0.197f, 0.150f), 0.05f));
		seq.Append(t.DOMove(new Vector3(0.22f, 0.075f), 0.05f));
		seq.Append(t.DOMove(new Vector3(0f, 0f), 0.05f));

		SoundPlay.PlaySFX("booster_01hammer02", false, 0, float.MaxValue, float.MaxValue, default);
		slot.HitAndScore(HitReason.Booster, this);
		slot = null;
		MonoBehaviourAssistant<BoosterAssistant>.main.boosterMode = null;
		Destroy(obj, 1.2f);
		finish = true;
	}
}
