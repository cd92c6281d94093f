/// <summary>
/// Content laid over a slot, beside whatever the slot holds.
/// </summary>
public class ISlotModifier : ISlotContent
{
}
