using Solsalor.GameCore;

/// <summary>
/// The booster waiting for its target, if any; Cancel takes a chosen booster back.
/// </summary>
public class BoosterAssistant : MonoBehaviourAssistant<BoosterAssistant>
{
    public IBooster boosterMode { get; set; }

    public bool canceled { get; private set; }

    public void Cancel()
    {
        canceled = true;
    }

    /// <summary>
    /// A new booster starts, not cancelled.
    /// </summary>
    public void Begin(IBooster booster)
    {
        canceled = false;
        boosterMode = booster;
    }
}
