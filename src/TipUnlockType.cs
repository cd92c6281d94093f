public enum TipUnlockType
{
    /// <summary>
    /// Values are pinned, so reordering keeps each member's number.
    /// </summary>
    TreasureMapUnlock = 0,
    CrystalChestUnlock = 1,
    /// <summary>
    /// The name GameUnlockTipPanel reads for the treasure map tip: the same value as TreasureMapUnlock.
    /// </summary>
    TaskMapUnlock = TreasureMapUnlock,
}
