/// <summary>
/// 至尊宝箱
/// </summary>
public class MSuperChest {
	/// <summary>
	/// 是否已经开启宝箱
	/// </summary>
	public bool IsAlreadyOpenSuperChest;

	/// <summary>
	/// 是否可以点击开宝箱
	/// </summary>
	public bool CanOpenChest;

	/// <summary>
	/// 活动开始时间
	/// </summary>
	public double StartTime;

	/// <summary>
	/// 活动有效时间
	/// </summary>
	public int ValidTime;

	/// <summary>
	/// 活动是否开启
	/// </summary>
	public bool ActivityIsOpen(){
		// The event is open only while the chest is unopened and a start time is set.
		if (IsAlreadyOpenSuperChest) {
			return false;
		}
		return StartTime > 0;
	}

	/// <summary>
	/// IsAlreadyOpenSuperChest and ValidTime are left unchanged.
	/// </summary>
	public void Reset(){
		CanOpenChest = false;
		StartTime = 0;
	}

}
