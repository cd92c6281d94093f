/// <summary>
/// 任务类
/// </summary>
public class MTaskData
{
	/// <summary>
	/// 任务类型
	/// </summary>
	public enum MTaskType
	{
		None,
		SignIn,
		AddThreeMove,
		UseFrontBooster,
		UseGameBooster,
		AddFiveMove
	}
	/// <summary>
	/// 任务ID
	/// </summary>
	public int ID;
	/// <summary>
	/// 任务开始时间
	/// </summary>
	public string StartTime;
	/// <summary>
	/// 今天完成的次数
	/// </summary>
	public int TodayCompleteTime;
	/// <summary>
	/// 今天有效完成的时间
	/// </summary>
	public int TodayLimitTime;
	/// <summary>
	/// 完成每个任务有效的次数
	/// </summary>
	public int CompleteTimeForOne;
	/// <summary>
	/// 已经进行的完成的次数,累计值
	/// </summary>
	public int CompleteTime;
	/// <summary>
	/// 任务类型
	/// </summary>
	public MTaskType taskType;

	/// <summary>
	/// taskType is cast from the id, so task ids must equal MTaskType values; for example, 1 is
	/// SignIn. An id outside the enum still casts without error.
	/// </summary>
	public MTaskData(int id)
	{
		ID = id;
		taskType = (MTaskType)ID;
	}
}
