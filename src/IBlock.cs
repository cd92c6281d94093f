/// <summary>
/// Content that fills a slot and does not fall.
/// </summary>
public abstract class IBlock : ISlotContent
{
}
