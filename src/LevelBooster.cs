/// <summary>
/// The bombs given at a level's start (and by the ad), by front goods id: keys of LevelHelper.FrontBoosters.
/// </summary>
public enum LevelBooster
{
    SmallRandomBombBooster = 100,
    MediumRandomBombBooster = 101,
    LargeRandomBombBooster = 102
}
