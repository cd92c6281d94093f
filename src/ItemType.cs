/// <summary>
/// Box reward ids, in MRandomItemType's id space.
/// </summary>
public enum ItemType
{
    MONEY = MRandomItemType.Coin
}
