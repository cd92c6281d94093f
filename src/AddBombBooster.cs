/*
 * Places one bomb chip on the field as a single-use booster after a 0.2-second pause. It then
 * plays the booster sound, the chip's "Add" animation and a merge effect, and ends when that
 * animation stops.
 */
using System.Collections;
using UnityEngine;
using Solsalor.GameCore;

public class AddBombBooster : ISingleUseBooster {
	[ContentSelector]
	public IChip bombReference;

	public override string FirstMessage() {
		return MonoBehaviourAssistant<LocalizationAssistant>.main[FirstMessageLocalizedKey()];
	}

	public override IEnumerator Logic() {
		yield return new WaitForSeconds(0.2f);

		// If Add returns null, the coroutine ends here with no sound, animation or effect.
		ISlotContent content = MonoBehaviourAssistant<FieldAssistant>.main.Add(bombReference, null);

		if (content != null) {
			if (!string.IsNullOrEmpty(boosterSoundName)) {
				SoundPlay.PlaySFX(boosterSoundName, false, 0, float.MaxValue, float.MaxValue, default);
			}

			content.GetComponent<Animation>().Play("Add");

			GameObject effect = EffectManager.Instance().ShowFightOnceEffect("PropsSynthesis-FX", 1, true, null);
			effect.transform.SetParent(content.transform);
			effect.transform.localPosition = Vector3.zero;
			effect.transform.localScale = Vector3.one;

			while (content.GetComponent<Animation>().isPlaying) {
				yield return 0;
			}
		}
	}
}
