using System.Collections;

/// <summary>
/// A booster: its Logic runs on a live copy of its prefab.
/// </summary>
public abstract class IBooster : ILiveContent
{
    public abstract IEnumerator Logic();
}
