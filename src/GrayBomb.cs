/*
 * An area bomb. Set off alone, it hits every active slot whose EightSideDistanceTo its own slot is
 * within radius. Taken into a mix, the blast is centred on the tapped chip's slot (or its own when
 * there is none) and reaches one slot further. Blast shows the effect at this bomb's slot, hits
 * all the chosen slots in the same frame, and then waits a quarter second.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Solsalor.GameCore;
using UnityEngine;

/// <summary>
/// Area bomb: when it goes off it strikes every slot within radius (eight-side distance) of its own.
/// </summary>
public class GrayBomb : IChip, IBomb, IMixable, IDestroyable
{
    public int radius = 1;

    public int destroyReward
    {
        get { return 10; }
    }

    /// <summary>
    /// The line bomb returns 2.
    /// </summary>
    public int GetMixingLogicPriority()
    {
        return 1;
    }

    public void Explode()
    {
        slot.HitAndScore(HitReason.BombExplosion, this);
    }

    public IEnumerator Destroying()
    {
        // A bomb taken into a mix makes no blast of its own here; Mixing does the hitting.
        if (!combinating)
        {
            yield return Blast(slot.position, radius);
        }
    }

    public IEnumerator Mixing(IChip secondChip, IChip clickChip, List<Slot> combineSlots)
    {
        yield return Blast((clickChip ? clickChip : this).slot.position, radius + 1);
    }

    IEnumerator Blast(int2 centre, int reach)
    {
        EffectManager.Instance().ShowFightOnceEffect("PropsSynthesis-FX", 1f).transform.position = slot.transform.position;
        foreach (Slot s in Slot.allActive.Values.Where(s => s.position.EightSideDistanceTo(centre) <= reach).ToList())
        {
            s.HitAndScore(HitReason.BombExplosion, this);
        }
        yield return new WaitForSeconds(0.25f);
    }
}
