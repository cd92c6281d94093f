using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The combined effect of two bombs set off together.
/// </summary>
public abstract class IChipMix : ILiveContent
{
    public abstract void Prepare(IChip firstChip, IChip secondChip, List<Slot> combineSlots, IChip clickChip = null);

    public abstract IEnumerator Destroying();

    public virtual IEnumerator MixAnimation()
    {
        yield break;
    }

    public virtual void mixSound()
    {
    }
}
