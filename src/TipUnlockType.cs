/// <summary>
/// Unlock tip kinds with explicit values, TreasureMapUnlock 0 and CrystalChestUnlock 1.
/// </summary>
public enum TipUnlockType
{
    TreasureMapUnlock = 0,
    CrystalChestUnlock = 1,
}
