using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Solsalor.GameCore;
using UnityEngine;

/// <summary>
/// Line bomb (the rocket): when it goes off it strikes every slot along each of its set directions,
/// nearest first.
/// </summary>
public class CrossGrayBomb : IChip, IBomb, IMixable, IDestroyable
{
    public bool top, topRight, right, bottomRight, bottom, bottomLeft, left, topLeft;
    public string destroyCompleteEffectName;

    public int destroyReward
    {
        get { return 10; }
    }

    public override void Initialize()
    {
        base.Initialize();
        IconRenderer = GetComponentInChildren<SpriteRenderer>(true);
    }

    public int GetMixingLogicPriority()
    {
        return 2;
    }

    public void Explode()
    {
        slot.HitAndScore(HitReason.BombExplosion, this);
    }

    public virtual void OnCreateDestroyingEffect(IEffect effect)
    {
    }

    public virtual void PlayDestroyCompleteEffect(Slot slot)
    {
    }

    /// <summary>
    /// A bomb taken into a mix goes quietly; otherwise it fires along its directions.
    /// </summary>
    public IEnumerator Destroying()
    {
        if (combinating)
        {
            yield break;
        }
        OnCreateDestroyingEffect(null);
        PlayDestroyCompleteEffect(slot);
        int2 p = slot.position;
        yield return HitByDistance(Slot.allActive.Values.Where(s => OnLine(s.position.x - p.x, s.position.y - p.y)).ToList(), p);
    }

    // y grows upward, so top is +y.
    bool OnLine(int dx, int dy)
    {
        return (dx == 0 && (dy > 0 && top || dy < 0 && bottom))
            || (dy == 0 && (dx > 0 && right || dx < 0 && left))
            || (dx == dy && (dx > 0 && topRight || dx < 0 && bottomLeft))
            || (dx == -dy && (dx > 0 && bottomRight || dx < 0 && topLeft));
    }

    /// <summary>
    /// Rocket with rocket: the whole row and column of the centre; rocket with an area bomb: three rows
    /// and three columns. The two bombs' own slots are left out (the mix hits them when it ends), so
    /// this bomb is still there as the source of every hit.
    /// </summary>
    public IEnumerator Mixing(IChip secondChip, IChip clickChip, List<Slot> combineSlots)
    {
        int2 p = (clickChip ? clickChip : this).slot.position;
        int width = secondChip is GrayBomb ? 1 : 0;
        PlayDestroyCompleteEffect(slot);
        yield return HitByDistance(Slot.allActive.Values.Where(s => System.Math.Abs(s.position.x - p.x) <= width || System.Math.Abs(s.position.y - p.y) <= width).Except(combineSlots).ToList(), p);
    }

    IEnumerator HitByDistance(List<Slot> targets, int2 centre)
    {
        foreach (var ring in targets.GroupBy(s => s.position.EightSideDistanceTo(centre)).OrderBy(g => g.Key))
        {
            foreach (Slot s in ring)
            {
                s.HitAndScore(HitReason.BombExplosion, this);
            }
            yield return new WaitForSeconds(0.04f);
        }
    }
}
