using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Colour bomb: when it goes off alone it strikes every plain chip of its target colour; beside
/// another bomb it mixes (see LevelRule).
/// </summary>
public abstract class NodeBomb : IChip, IBomb, IMixable, IDestroyable
{
    public ItemColor targetColor;

    public int destroyReward
    {
        get { return 10; }
    }

    public int GetMixingLogicPriority()
    {
        return 3;
    }

    public void Explode()
    {
        slot.HitAndScore(HitReason.BombExplosion, this);
    }

    /// <summary>
    /// A bomb taken into a mix goes quietly; otherwise it fires on its own.
    /// </summary>
    public IEnumerator Destroying()
    {
        if (!combinating)
        {
            yield return Mixing(null, null, null);
        }
    }

    public virtual List<Slot> GetTargets(IChip secondChip)
    {
        return Slot.allActive.Values.Where(x => x.color == targetColor && x.chip is IDefaultSlotContent).ToList();
    }

    public virtual IEnumerator Mixing(IChip secondChip, IChip clickChip, List<Slot> combineSlots)
    {
        if (colored != null)
        {
            targetColor = colored.color;
        }
        foreach (Slot target in GetTargets(secondChip))
        {
            target.HitAndScore(HitReason.BombExplosion, this);
        }
        yield return new WaitForSeconds(0.25f);
    }

    /// <summary>
    /// Puts a copy of the bomb on the target slot in place of its chip, painted in the given colour
    /// when it has one.
    /// </summary>
    public void EmitBomb(Slot target, IChip bombReference, ItemColor color)
    {
        FieldAssistant.main.Add(bombReference, target, color);
    }
}
