/*
 * Clears a row and mirrors the column booster. After a highlighted slot is tapped, it plays a
 * sound, logs analytics, fires the use event and hits every active slot sharing the tapped slot's
 * y, left to right, under a horizontal effect. Canceling clears the tapped slot and the booster
 * mode without hitting anything.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Solsalor.GameCore;

class Cannon : IMultipleUseBooster {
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

		// Waits in 0.1-second steps until a tap lands on a listed slot or the booster is canceled.
		while ((!slot || !targets.Contains(slot)) && !IsCanceled()) {
			yield return new WaitForSeconds(0.1f);
		}

		ControlAssistant.main.ChangeMode(ControlAssistant.ControlMode.Regular);
		ControlAssistant.main.onClick -= OnClick;

		targets.ForEach(x => {
			x.Unlight();
		});

		if (!IsCanceled()) {

			finish = false;
			SoundPlay.PlaySFX("booster_02glove01", false, 0, float.MaxValue, float.MaxValue, default);

			BlastAnalytics.Analytics(BlastAnalytics.event_10015TB);
			EventManager.Fire(EventManagerType.UseGameBooster);

			yield return StartCoroutine(DestroyHSlot());

			slot = null;
			MonoBehaviourAssistant<BoosterAssistant>.main.boosterMode = null;
		} else {
			slot = null;
			MonoBehaviourAssistant<BoosterAssistant>.main.boosterMode = null;
		}
	}

	void OnFinish(GameObject obj) {
		finish = true;
		Destroy(obj, 1.2f);
	}

	IEnumerator DestroyHSlot() {
		// On guide 13, step 1, the tap advances the tutorial before the row is cleared.
		if (MonoSingleton<GuideManager>.Instance.currentGuideID == 13 && MonoSingleton<GuideManager>.Instance.guideStep == 1) {
			MonoSingleton<GuideManager>.Instance.NextBtnClickHandler();
		}


		int2 position = slot.position;
		var dic = Slot.allActive.Where(x => x.Value.position.y == position.y);
		List<Slot> slots = dic.Select(x => x.Value).ToList();
		List<int2> rows = dic.Select(x => x.Key).ToList();
		// The row keys are occupied before sorting and before the effect spawns, and they are
		// released right after the final hit.
		Slot.occupy(rows);
		slots.Sort((x, y) => {
			if (x.x > y.x)
				return 1;
			if (x.x < y.x)
				return -1;
			return 0;
		});


		GameObject effect = EffectManager.Instance().ShowFightOnceEffect("PropHorizontal-FX", 2f, false, OnFinish);
		effect.transform.SetParent(slot.transform);
		// x comes from the leftmost slot after sorting, and y comes from the tapped slot.
		effect.transform.position = new Vector3(slots[0].transform.position.x, slot.transform.position.y);
		effect.transform.localScale = Vector3.one;

		TrailRenderer[] trails = effect.GetComponentsInChildren<TrailRenderer>(true);
		foreach (TrailRenderer trail in trails) {
			trail.Clear();
		}
		yield return new WaitForSeconds(0.15f);
		// Hits are 0.04 seconds apart, so a row of 8 is released 0.32 seconds after its first hit.
		foreach (Slot s in slots) {
			SoundPlay.PlaySFX("booster_02glove02", false, 0, float.MaxValue, float.MaxValue, default);
			s.HitAndScore(HitReason.Booster, this);
			yield return new WaitForSeconds(0.04f);
		}

		Slot.release(rows);
		yield return null;
	}
}
