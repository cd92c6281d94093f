/*
 * Combines two chips into a bomb blast. Prepare fixes the blast center and totals both chips'
 * destroy rewards. The Destroying coroutine then hits rings of slots outward from that center and
 * shows the summed score there.
 */
using System.Collections;
using UnityEngine;
using Solsalor.GameCore;

public class BigExplosionMix : IChipMix
{
	int2 position;
	int score = 0;
    ItemColor color = ItemColor.Unknown;

	public override void Prepare(IChip firstChip, IChip secondChip, System.Collections.Generic.List<Slot> combineSlots, IChip clickChip = null)
	{
		if (clickChip)
		{
			position = clickChip.slot.position;
		}
		else
		{
			position = secondChip.slot.position;
		}

		score += firstChip.destroyable.destroyReward;
		score += secondChip.destroyable.destroyReward;

		if (firstChip.colored != null)
		{
			color = firstChip.colored.color;
		}
	}

	public override IEnumerator Destroying()
	{
		StartCoroutine(ShakeAnimator.ShakeObject(Camera.main.transform, 1, 0.12f, 5));

		// Hits the rings at eight-side distance 1, 2 and 3, one ring per frame, so the blast
		// visibly spreads outward.
		for (int distance = 1; distance <= 3; distance++)
		{
			foreach (var slot in Slot.allActive.Values)
			{
				if (slot.position.EightSideDistanceTo(position) == distance)
				{
					slot.HitAndScore(HitReason.BombExplosion, this);
				}
			}
			yield return 0;
		}

		yield return new WaitForSeconds(0.5f);
		ScoreEffect.ShowScore(Slot.allActive[position].transform.position, score, color);
	}
	
	public override IEnumerator MixAnimation()
	{
		yield return new WaitForEndOfFrame();
	}
}
