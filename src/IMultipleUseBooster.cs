/// <summary>
/// A booster that waits for the player to pick a slot; the bottom bar's second tap cancels it.
/// </summary>
public abstract class IMultipleUseBooster : IBooster
{
    protected bool IsCanceled()
    {
        return BoosterAssistant.main.canceled;
    }
}
