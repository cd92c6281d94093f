/// <summary>
/// Super chest reward ids of the in-game boosters, in MRandomItemType's id space.
/// </summary>
public enum EnumBooster
{
    Cannon = MRandomItemType.PropHammer,
    Compass = MRandomItemType.PropGlove,
    MapFragment = MRandomItemType.PropBigRocket,
    Swap = MRandomItemType.PropClover
}
