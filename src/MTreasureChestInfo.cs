/// <summary>
/// 宝箱信息
/// </summary>
public class MTreasureChestInfo {
	/// <summary>
	/// Saved in a JSON list through MUserInfo with enum values stored as numbers, so reordering
	/// them changes the meaning of saved chests.
	/// </summary>
	public enum MChestType
	{
		None,
		NormalChest,
		RareChest,
		LegendChest
	}

	/// <summary>
	/// Card reward ids, in MRandomItemType's id space.
	/// </summary>
	public enum AwardType
	{
		Coin = MRandomItemType.Coin,
		Energy = MRandomItemType.Life,
		CrazyStickID = MRandomItemType.PropRocket,
		RainBowPopperID = MRandomItemType.PropBomb,
		SpringID = MRandomItemType.PropMagnet,
		Propeller = MRandomItemType.PropHammer,
		CommonColorID = MRandomItemType.PropGlove,
		ColorBombID = MRandomItemType.PropBigRocket,
		RabbitID = MRandomItemType.PropClover
	}

	public MChestType type;
	/// <summary>
	/// 宝箱是否是免费听宝箱
	/// </summary>
	public bool IsFreeOpenChest;
	/// <summary>
	/// 开始时间点
	/// </summary>
	public int StartTime;
	/// <summary>
	/// 开箱倒计时，倒退到0就可以打开
	/// </summary>
	public int OpenChestRemainTime;
	/// <summary>
	/// 可以获得的宝箱数，为0不会进行结算
	/// </summary>
	public int GetAwardCount;
	/// <summary>
	/// 宝箱ID
	/// </summary>
	public int ID;

	public MTreasureChestInfo(int id){
		ID = id;
	}
}
