using System.Collections.Generic;

/// <summary>
/// State of the level being played: chosen front boosters, the coins won, extra moves.
/// </summary>
public class LevelHelper : BaseManager<LevelHelper>
{
    /// <summary>
    /// Goods id (or LevelBooster value) to booster prefab name.
    /// </summary>
    public Dictionary<int, string> FrontBoosters = new Dictionary<int, string>();

    public int LevelClearReward { get; set; }

    public int ExtraMove;

    public override void Reset()
    {
        FrontBoosters.Clear();
        LevelClearReward = 0;
        ExtraMove = 0;
    }
}
