/*
 * A move reaction that spreads ice one slot at a time. Unless Ice.crushed is set, it picks a
 * random active, unblocked, chip-holding slot that is straight-adjacent to any iced slot. It adds
 * Ice there and yields a gravity result.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Solsalor.GameCore;

public class IceReaction : Reaction
{
    public override int GetPriority() => 1;

    public override ReactionType GetReactionType() => ReactionType.Move;

    public override IEnumerator React()
    {
        if (Ice.crushed) yield break;

        List<Slot> icedSlots = Slot.allActive.Values.Where(x => x.GetCurrentContent() is Ice).ToList();

        if (icedSlots.Count == 0) yield break;

        // Distinct stops a slot that borders two iced slots from counting twice in the random
        // pick.
        List<Slot> targets = icedSlots
            .SelectMany(x => x.nearSlot.Where(y => y.Key.IsStraight()).Select(z => z.Value))
            .Distinct()
            .Where(x => x != null && x.isActiveSlot && !x.block && x.chip && !icedSlots.Contains(x))
            .ToList();

        if (targets.Count == 0) yield break;
        
        var target = targets.GetRandom();
        MonoBehaviourAssistant<FieldAssistant>.main.Add<Ice>(target.position);
        yield return ReactionResult.Gravity;
    }
}
