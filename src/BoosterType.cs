/// <summary>
/// The in-level boosters, by goods id (LevelBottom.boosterIds).
/// </summary>
public enum BoosterType
{
    AddDisoBombBooster = 200,
    AddGrayBombBooster = 201,
    AddHorvGrayBombBooster = 202,
    AddMegaGrayBombBooster = 203
}
