/*
 * Combines two chips into a board-wide blast that spreads ring by ring from the chosen center,
 * stopping at the first distance where no slot matches. Prepare fixes the center, score and color.
 * Destroying locks every active slot under one key for the whole blast and hits each ring after a
 * short delay. It releases the lock under that same key before showing the score.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Solsalor.GameCore;

public class FullScreenExplosionMix : IChipMix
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
		yield return new WaitForEndOfFrame();

		float explosionDelay = 0.1f;
		int distance = 1;

		bool active = true;
		Slot.forceOccupy("FullScreenExplosionMix", Slot.allActive.Values.ToList());

		while (active)
		{
			active = false;
			foreach (var slot in Slot.allActive.Values)
			{
				// Ring distance is the integer mean of both metrics: four-side 3 and eight-side 2
				// give (3+2)/2 = 2, so that slot falls in ring 2.
				if ((slot.position.FourSideDistanceTo(position) + slot.position.EightSideDistanceTo(position)) / 2 == distance)
				{
					active = true;
					slot.HitAndScore(HitReason.BombExplosion, this);
				}
			}

			if (active)
				yield return new WaitForSeconds(explosionDelay);

			distance++;
		}
		yield return new WaitForSeconds(0.5f);
		Slot.release("FullScreenExplosionMix");
		ScoreEffect.ShowScore(Slot.allActive[position].transform.position, score, color);
	}

	public override IEnumerator MixAnimation()
	{
		yield return new WaitForEndOfFrame();
	}
}
