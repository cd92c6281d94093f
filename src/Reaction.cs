/*
 * Base for board reactions. GetReactions builds a new list of every listed reaction, sorted by
 * ascending priority.
 */
using System.Collections;
using System.Collections.Generic;

public abstract class Reaction
{
    public static List<Reaction> GetReactions()
    {
        List<Reaction> reactions = new List<Reaction>
        {
            new ChangeColorReaction(),
            new IceReaction(),
            new SlimeReaction(),
            new ShellReaction(),
            new RainbowSheepReaction(),
            new SodaReaction()
        };
        // List.Sort is not stable, so reactions that share a priority may come out in any order.
        reactions.Sort((x, y) => x.GetPriority().CompareTo(y.GetPriority()));
        return reactions;
    }

    public virtual bool IsSuitable()
    {
        return true;
    }

    public abstract int GetPriority();
    public abstract IEnumerator React();
    public abstract ReactionType GetReactionType();   
}
