/*
 * A move-type reaction with priority 1 that empties every sheep's list of remembered hit sources,
 * so the same bomb or booster can damage it again, and then yields Gravity. When no active slot
 * holds a sheep, it ends without yielding a result.
 */
using System.Linq;
using UnityEngine;

public class RainbowSheepReaction : Reaction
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
        var sheepSlots = Slot.allActive.Values.Where(x => x.GetCurrentContent() is RainbowSheep).ToList();
        if (sheepSlots.Count == 0)
            yield break;
        
        foreach (var s in sheepSlots)
        {
            var sheep = s.GetCurrentContent() as RainbowSheep;
            sheep.privBombs.Clear();
        }

        yield return ReactionResult.Gravity;
    }
}
