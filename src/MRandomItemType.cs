/// <summary>
/// Reward item ids, the ids GameAwardPanel grants: 1 coin, 2 life, 3 crystal, 100-102 and 200-203
/// boosters, 401/402 the cuprum and gold map boxes. Rocket..Magnet and Hammer..Clover are rolled as
/// ranges, so they stay consecutive.
/// </summary>
public enum MRandomItemType
{
    Coin = 1,
    Life = 2,
    InfiniteLife = 3,
    PropRocket = 100,
    PropBomb = 101,
    PropMagnet = 102,
    PropHammer = 200,
    PropGlove = 201,
    PropBigRocket = 202,
    PropClover = 203,
    PropClover2 = 401,
    PropClover3 = 402
}
