/*
 * Grants movesCount extra moves one at a time, 0.2 seconds apart. It then drops each chip in
 * bombReference onto the field with a numbered landing sound and an "Add" animation, waiting for
 * each animation to end before the next chip.
 */
using System.Collections;
using UnityEngine;
using Solsalor.GameCore;
using Solsalor.RoutineManager;

public class AddMoveBooster : ISingleUseBooster {
	public IChip[] bombReference;
	public int movesCount = 5;

	public override string FirstMessage() {
		return MonoBehaviourAssistant<LocalizationAssistant>.main[FirstMessageLocalizedKey()];
	}

	public override IEnumerator Logic() {
		int count = movesCount;

		yield return new WaitForSeconds(0.1f);

		int complete = count;

		// With the default of 5, moves are added at about 0.1, 0.3, 0.5, 0.7 and 0.9 seconds.
		while (count > 0) {
			count--;
			SessionInfo.current.AddMove();
			complete--;
			yield return new WaitForSeconds(0.2f);
		}
		while (complete > 0) {
			yield return 0;
		}

		if (bombReference != null && bombReference.Length > 0) {
			// i rises only on successful adds, so the sounds run BonusSymbolLanded1, 2, 3 in
			// order.
			int i = 1;
			foreach (IChip reference in bombReference) {
				ISlotContent content = MonoBehaviourAssistant<FieldAssistant>.main.Add(reference, null);

				if (content != null) {
					SoundPlay.PlaySFX("BonusSymbolLanded" + i, false, 0, float.MaxValue, float.MaxValue, default);
					i++;
					content.GetComponent<Animation>().Play("Add");
					GameObject effect = EffectManager.Instance().ShowFightOnceEffect("PropsSynthesis-FX", 1, true, null);
					effect.transform.SetParent(content.transform);
					effect.transform.localPosition = Vector3.zero;
					effect.transform.localScale = Vector3.one;

					while (content.GetComponent<Animation>().isPlaying) {
						yield return 0;
					}
				} else {
					// A null result ends the coroutine, so any later chips in the array are not
					// added.
					yield break;
				}
			}
		}
	}
}
