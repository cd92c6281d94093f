/*
 * Prepares every soda bottle on the active board for a new pass by clearing isHit and privBombs,
 * so each bottle can be hit again, then requests gravity. It has priority 1 and reaction type
 * Move.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SodaReaction : Reaction
{
    public override int GetPriority()
    {
        return 1;
    }

    public override ReactionType GetReactionType()
    {
        return ReactionType.Move;
    }

    public override IEnumerator React()
    {
        var sodaSlots = Slot.allActive.Values.Where(x => x.GetCurrentContent() is SodaBottle).ToList();
        if (sodaSlots.Count == 0) yield break;
        foreach (var sodaSlot in sodaSlots)
        {
            var soda = sodaSlot.GetCurrentContent() as SodaBottle;
            soda.isHit = false;
            soda.privBombs.Clear();
        }
        yield return ReactionResult.Gravity;
    }
}
