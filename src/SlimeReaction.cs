/*
 * A move-type reaction with priority 1 that, unless a slime was hit, spreads slime into one random
 * straight neighbour of the existing slimes. It kills any chip in that slot, signals that new
 * content was added, and yields Gravity.
 */
using System.Collections.Generic;
using System.Linq;
using Solsalor.GameCore;

public class SlimeReaction : Reaction
{
    public override int GetPriority()
    {
        return 1;
    }

    public override ReactionType GetReactionType()
    {
        return ReactionType.Move;
    }

    public override System.Collections.IEnumerator React()
    {
        if (Slime.crushed)
            yield break;

        var slimedSlots = Slot.allActive.Values.Where(x => x.GetCurrentContent() is Slime).ToList();

        if (slimedSlots.Count == 0)
            yield break;

        // A target must be active, uncaged and not already slime, and must hold a SimpleChip or be
        // completely empty. Distinct keeps a slot shared by two slimes from counting twice in the
        // random pick.
        var targets = slimedSlots.SelectMany(x => x.nearSlot.Where(y => y.Key.IsStraight()).Select(z => z.Value))
            .Distinct()
            .Where(x => x != null && x.cage == null && x.isActiveSlot &&
                        (x.chip is SimpleChip || x.chip == null && x.block == null) && !slimedSlots.Contains(x)).ToList();

        if (targets.Count == 0)
            yield break;
        var target = targets.GetRandom();

        if (target.chip != null)
        {
            target.chip.Kill();
            target.chip = null;
        }

        MonoBehaviourAssistant<FieldAssistant>.main.Add<Slime>(target.position);
        Project.onSlotContentIncreate.Invoke();

        yield return ReactionResult.Gravity;
    }
}
