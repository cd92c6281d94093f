/// <summary>
/// Content wrapped around the slot's chip.
/// </summary>
public abstract class IChipModifier : ISlotContent
{
    public IChip slotContent;
}
