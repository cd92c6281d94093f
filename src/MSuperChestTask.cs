/// <summary>
/// 至尊宝箱的任务
/// </summary>
public class MSuperChestTask {
	public enum MSuperChestTaskType
	{
		None,
		PassThreeLevel,
		OpenOnceTreasureMap,
		OpenOnceCrystalChest
	}
	/// <summary>
	/// 任务ID
	/// </summary>
	public int ID;
	/// <summary>
	/// 该任务是否已经完成
	/// </summary>
	public bool AlreadyCompleteTask;
	/// <summary>
	/// 完成一个任务要求完成的次数
	/// </summary>
	public int CompleteTimeForOne;
	/// <summary>
	/// 已经完成了的次数
	/// </summary>
	public int CompleteTime;
	/// <summary>
	/// 任务类型
	/// </summary>
	public MSuperChestTaskType taskType;

	/// <summary>
	/// The id doubles as the task type, so ids must equal MSuperChestTaskType values; for example,
	/// 1 is PassThreeLevel.
	/// </summary>
	public MSuperChestTask(int id){
		ID = id;
		taskType = (MSuperChestTaskType)ID;
	}

	/// <summary>
	/// CompleteTimeForOne is left unchanged.
	/// </summary>
	public void Reset(){
		AlreadyCompleteTask=false;
		CompleteTime=0;
	}
}
