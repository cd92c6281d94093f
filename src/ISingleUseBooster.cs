/// <summary>
/// A booster that acts at once when it runs (adds bombs or moves).
/// </summary>
public abstract class ISingleUseBooster : IBooster
{
    public string boosterSoundName;
}
