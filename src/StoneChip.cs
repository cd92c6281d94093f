using System.Collections;

/// <summary>
/// A stone: a chip of no colour, so no group takes it and the obstacles beside it ignore its
/// end; it falls like a chip and only bombs and boosters break it.
/// </summary>
public class StoneChip : IChip, IDestroyable
{
    public int destroyReward
    {
        get { return 1; }
    }

    public IEnumerator Destroying()
    {
        SessionInfo.current.rule.LittleMatchCount = 0;
        animator.Play("Destroying");
        yield break;
    }
}
