/*
 * Clears a column. The booster highlights every active slot, switches input to click mode and
 * polls until a highlighted slot is tapped or the booster is canceled. On a tap it logs analytics,
 * fires the use event and runs DestroyVSlot, which hits every active slot sharing the tapped
 * slot's x, under a vertical effect. The slot field carries the tap from OnClick to the coroutine,
 * and it is cleared together with the booster mode on both outcomes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using Solsalor.GameCore;
using Solsalor.RoutineManager;

class Anchor : IMultipleUseBooster {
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
		List<Slot> targets = Slot.allActive.Values.ToList();

		targets.ForEach(x => {
			x.Highlight();
		});

		ControlAssistant.main.ChangeMode(ControlAssistant.ControlMode.Click);
		ControlAssistant.main.onClick += OnClick;

		// Polls every 0.1 seconds; a tap on a slot that was not active when the list was built
		// keeps the loop waiting.
		while ((!slot || !targets.Contains(slot)) && !IsCanceled()) {
			yield return new WaitForSeconds(0.1f);
		}

		// Input mode and the click handler are restored before either outcome, so later taps
		// return to normal play.
		ControlAssistant.main.ChangeMode(ControlAssistant.ControlMode.Regular);
		ControlAssistant.main.onClick -= OnClick;

		targets.ForEach(x => {
			x.Unlight();
		});

		if (!IsCanceled()) {

			finish = false;

			BlastAnalytics.Analytics(BlastAnalytics.event_10017TB);
			EventManager.Fire(EventManagerType.UseGameBooster);

			SoundPlay.PlaySFX("booster_03rocket01", false, 0, float.MaxValue, float.MaxValue, default);

			yield return StartCoroutine(DestroyVSlot());

			slot = null;
			MonoBehaviourAssistant<BoosterAssistant>.main.boosterMode = null;
		} else {
			slot = null;
			MonoBehaviourAssistant<BoosterAssistant>.main.boosterMode = null;
		}
	}

	void OnFinish(GameObject obj) {
		Destroy(obj, 1.2f);
		finish = true;
	}

	IEnumerator DestroyVSlot() {
		if (MonoSingleton<GuideManager>.Instance.currentGuideID == 17 && MonoSingleton<GuideManager>.Instance.guideStep == 1) {
			MonoSingleton<GuideManager>.Instance.NextBtnClickHandler();
		}

		int2 position = slot.position;
		// dic is a lazy query over allActive, so the colums line evaluates it again to collect the
		// dictionary keys of the column's slots.
		var dic = Slot.allActive.Where(x => x.Value.position.x == position.x);
		List<Slot> slots = dic.Select(x => x.Value).ToList();
		slots.Reverse();
		List<int2> colums = dic.Select(x => x.Key).ToList();


		// Ascending y puts slots[0] at the smallest y, and the hits run upward from there.
		slots.Sort((x, y) => {
			if (x.y > y.y)
				return 1;
			if (x.y < y.y)
				return -1;
			return 0;
		});

		GameObject effect = EffectManager.Instance().ShowFightOnceEffect("PropVertical-FX", 2.2f, false, OnFinish);
		effect.transform.SetParent(slot.transform);
		// The effect takes its x from the tapped slot's world position and its y from
		// the lowest slot's.
		effect.transform.position = new Vector3(slot.transform.position.x, slots[0].transform.position.y);
		effect.transform.localScale = Vector3.one;
		TrailRenderer[] trails = effect.GetComponentsInChildren<TrailRenderer>(true);
		foreach (TrailRenderer trail in trails) {
			trail.Clear();
		}

		yield return new WaitForSeconds(0.12f);
		// The column keys go to occupy before the first hit and to release 0.12 seconds after the
		// last one.
		Slot.occupy(colums);
		foreach (Slot s in slots) {
			SoundPlay.PlaySFX("booster_03rocket02", false, 0, float.MaxValue, float.MaxValue, default);
			s.HitAndScore(HitReason.Booster, this);
			yield return new WaitForSeconds(0.08f);
		}
		yield return new WaitForSeconds(0.12f);
		Slot.release(colums);



		yield return null;
	}
}
