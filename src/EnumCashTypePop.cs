/// <summary>
/// Super chest reward ids, in MRandomItemType's id space: coin, life and the front boosters.
/// </summary>
public enum EnumCashTypePop
{
    Coin = MRandomItemType.Coin,
    Life = MRandomItemType.Life,
    BoosterHammer = MRandomItemType.PropRocket,
    BoosterRefresh = MRandomItemType.PropBomb,
    BoosterToys = MRandomItemType.PropMagnet
}
