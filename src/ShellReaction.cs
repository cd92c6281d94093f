/*
 * A move-type reaction with priority 1 that visits every shell on an active slot, closes each one
 * left open from an earlier turn, clears every newOpen mark, and yields Gravity. With no shells,
 * it ends without yielding a result.
 */
using System.Linq;
using UnityEngine;

public class ShellReaction : Reaction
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
        var shellSlots = Slot.allActive.Values.Where(x => x.GetCurrentContent() is Shell).ToList();

        if (shellSlots.Count == 0)
            yield break;

        foreach (var shellSlot in shellSlots)
        {
            var shell = shellSlot.GetCurrentContent() as Shell;
            if (shell.open && !shell.newOpen)
            {
                shell.open = false;
                
            }

            // A shell opened this turn therefore stays open for one pass and closes on the next.
            shell.newOpen = false;
        }

        yield return ReactionResult.Gravity;
    }
}
