/// <summary>
/// Content that locks the slot's chip in place.
/// </summary>
public abstract class ICage : ISlotContent
{
}
