/*
 * Counts player actions toward daily tasks and a recurring super-chest activity, driven only by
 * EventManager callbacks. Init subscribes eight handlers once and OnDestroy removes them, so
 * nothing is counted until Init has run. Daily-task handlers find the MTaskData of one type in the
 * user info, add one within the daily limit, and save the list back. Super-chest handlers do the
 * same for MSuperChestTask entries, but only while the activity is open, and then unlock the chest
 * once every entry is complete. The per-tick callback starts a new activity at Friday noon local
 * time, spaced apart by a PlayerPrefs timestamp.
 */
using System.Collections.Generic;
using Assets.Game.Scripts.DataManager.Table;
using UnityEngine;

public class TaskManager : MonoSingleton<TaskManager>
{
    /// <summary>
    /// Latch that UseGameBooster reads and sets.
    /// </summary>
    public bool UseGameBoosterCounted;

    /// <summary>
    /// Cleared again in OnDestroy, so Init can subscribe after a destroy.
    /// </summary>
    bool IsInit;

    public TaskManager()
    {

    }

    public void Init()
    {
        // Without this guard a second Init would register each handler again and count every event
        // twice.
        if (IsInit) return;
        EventManager.Subscribe(EventManagerType.UseAddThreeMove, UseAddThreeMove);
        EventManager.Subscribe(EventManagerType.UseAddFiveMove, UseAddFiveMove);
        EventManager.Subscribe(EventManagerType.UseFrontBoosterForStartGame, UseFrontBoosterForStartGame);
        EventManager.Subscribe(EventManagerType.UseGameBooster, UseGameBooster);
        EventManager.Subscribe(EventManagerType.PassOneSecond, PassOneSecond);
        EventManager.Subscribe(EventManagerType.GameWin, GameWin);
        EventManager.Subscribe(EventManagerType.OpenOnceTreasureMapBox, OpenOnceTreasureMapBox);
        EventManager.Subscribe(EventManagerType.OpenOnceCrystalChest, OpenOnceCrystalChest);
        IsInit = true;
    }

    void UseAddThreeMove(object arg)
    {
        // 每日任务
        MTaskData taskData = GetTaskDataByType(MTaskData.MTaskType.AddThreeMove);
        // Counts only while TodayCompleteTime is below TodayLimitTime, and a missing task of this
        // type is ignored; the add-five-move and front-booster handlers follow the same rule.
        if (taskData != null && taskData.TodayCompleteTime < taskData.TodayLimitTime)
        {
            taskData.CompleteTime += 1;
            SaveMTaskData(taskData);
        }
    }

    void UseAddFiveMove(object arg)
    {
        MTaskData taskData = GetTaskDataByType(MTaskData.MTaskType.AddFiveMove);
        if (taskData != null && taskData.TodayCompleteTime < taskData.TodayLimitTime)
        {
            taskData.CompleteTime += 1;
            SaveMTaskData(taskData);
        }
    }

    void UseFrontBoosterForStartGame(object arg)
    {
        MTaskData taskData = GetTaskDataByType(MTaskData.MTaskType.UseFrontBooster);
        if (taskData != null && taskData.TodayCompleteTime < taskData.TodayLimitTime)
        {
            taskData.CompleteTime += 1;
            SaveMTaskData(taskData);
        }
    }

    void UseGameBooster(object arg)
    {
        MTaskData taskData = GetTaskDataByType(MTaskData.MTaskType.UseGameBooster);
        // UseGameBoosterCounted lets this task count at most once until something outside this
        // class clears the flag.
        if (taskData != null && taskData.TodayCompleteTime < taskData.TodayLimitTime && !UseGameBoosterCounted)
        {
            UseGameBoosterCounted = true;
            taskData.CompleteTime += 1;
            SaveMTaskData(taskData);
        }
    }

    MTaskData GetTaskDataByType(MTaskData.MTaskType taskType)
    {
        // Linear scan that returns the first task of the requested type, or null when the user has
        // no task list or no task of that type.
        MTaskData taskData = null;
        List<MTaskData> userTaskDatas = BaseManager<MUserInfoManager>.Instance.userInfo.GetTaskDatas();
        if (userTaskDatas == null) return taskData;
        for (int i = 0; i < userTaskDatas.Count; i++)
        {
            if (userTaskDatas[i].taskType == taskType)
            {
                taskData = userTaskDatas[i];
                break;
            }
        }
        return taskData;
    }

    void SaveMTaskData(MTaskData taskData)
    {
        // Replaces the first entry with the same type and saves the whole list through userInfo;
        // if no entry matches, nothing is saved.
        List<MTaskData> userTaskDatas = BaseManager<MUserInfoManager>.Instance.userInfo.GetTaskDatas();
        for (int i = 0; i < userTaskDatas.Count; i++)
        {
            if (userTaskDatas[i].taskType == taskData.taskType)
            {
                userTaskDatas[i] = taskData;
                BaseManager<MUserInfoManager>.Instance.userInfo.SaveTaskData(userTaskDatas);
                break;
            }
        }
    }

    void PassOneSecond(object arg)
    {
        // The per-tick event only drives the super-chest schedule.
        SuperChestTick();
    }

    void GameWin(object arg)
    {
        // Wins while the activity is closed do not count.
        if(!SuperChestIsOpen())
            return;
        MSuperChestTask taskData = GetSuperChestTask(MSuperChestTask.MSuperChestTaskType.PassThreeLevel);
        if (taskData == null || taskData.AlreadyCompleteTask) return;
        taskData.CompleteTime += 1;
        // Example: with CompleteTimeForOne 3, the third counted win marks the task complete, and
        // the check above then stops any further wins from counting.
        if (taskData.CompleteTime >= taskData.CompleteTimeForOne) taskData.AlreadyCompleteTask = true;
        SaveSuperChestTask(taskData);
        // Runs after every counted step, not only when this task completes, so the unlock is
        // checked again each time.
        SuperChestTaskAllComplete();
    }

    void OpenOnceTreasureMapBox(object arg)
    {
        if (!SuperChestIsOpen()) return;
        // Same counting rule as GameWin, applied to the treasure-map task.
        MSuperChestTask taskData = GetSuperChestTask(MSuperChestTask.MSuperChestTaskType.OpenOnceTreasureMap);
        if (taskData == null || taskData.AlreadyCompleteTask) return;
        taskData.CompleteTime += 1;
        if (taskData.CompleteTime >= taskData.CompleteTimeForOne) taskData.AlreadyCompleteTask = true;
        SaveSuperChestTask(taskData);
        SuperChestTaskAllComplete();
    }

    void OpenOnceCrystalChest(object arg)
    {
        if (!SuperChestIsOpen()) return;
        // Same counting rule as GameWin, applied to the crystal-chest task.
        MSuperChestTask taskData = GetSuperChestTask(MSuperChestTask.MSuperChestTaskType.OpenOnceCrystalChest);
        if (taskData == null || taskData.AlreadyCompleteTask) return;
        taskData.CompleteTime += 1;
        if (taskData.CompleteTime >= taskData.CompleteTimeForOne) taskData.AlreadyCompleteTask = true;
        SaveSuperChestTask(taskData);
        SuperChestTaskAllComplete();
    }
    
    MSuperChestTask GetSuperChestTask(MSuperChestTask.MSuperChestTaskType superType)
    {
        // Returns the first task of the requested type, or null when there is no list or no match.
        MSuperChestTask superChestTaskData = null;
        List<MSuperChestTask> superChestTaskDatas = BaseManager<MUserInfoManager>.Instance.userInfo.GetSuperChestTaskDatas();
        if (superChestTaskDatas == null) return superChestTaskData;
        for (int i = 0; i < superChestTaskDatas.Count; i++)
        {
            if (superChestTaskDatas[i].taskType == superType)
            {
                superChestTaskData = superChestTaskDatas[i];
                break;
            }
        }
        return superChestTaskData;
    }

    void SaveSuperChestTask(MSuperChestTask superTask)
    {
        // Replaces the first entry with the same type and saves the whole list; nothing is saved
        // if no entry matches.
        List<MSuperChestTask> superChestTaskDatas = BaseManager<MUserInfoManager>.Instance.userInfo.GetSuperChestTaskDatas();
        for (int i = 0; i < superChestTaskDatas.Count; i++)
        {
            if (superChestTaskDatas[i].taskType == superTask.taskType)
            {
                superChestTaskDatas[i] = superTask;
                BaseManager<MUserInfoManager>.Instance.userInfo.SaveSuperChestTaskData(superChestTaskDatas);
                break;
            }
        }
    }

    void SuperChestTaskAllComplete()
    {
        bool allTaskComplete = true;
        List<MSuperChestTask> superChestTaskDatas = BaseManager<MUserInfoManager>.Instance.userInfo.GetSuperChestTaskDatas();
        // With no task list the chest stays locked.
        if (superChestTaskDatas == null) 
        { 
            allTaskComplete = false;
            return;
        }
        // An empty list leaves allTaskComplete true, so the chest is unlocked.
        for (int i = 0; i < superChestTaskDatas.Count; i++)
        {
            if (!superChestTaskDatas[i].AlreadyCompleteTask)
            {
                allTaskComplete = false;
                break;
            }
        }
        if (allTaskComplete)
        {
            // Only CanOpenChest is set here; claiming the prize is recorded separately by
            // SuperAcceptPrize.
            MSuperChest superChest = BaseManager<MUserInfoManager>.Instance.userInfo.GetSuperChest();
            superChest.CanOpenChest = true;
            BaseManager<MUserInfoManager>.Instance.userInfo.SaveSuperChest(superChest);
        }
    }

    void SuperChestTick()
    {
        // GetInt returns 0 for a key that was never set, so the first activity can start once Now
        // passes 86400.
        int startTime = PlayerPrefs.GetInt("SuperChestStartTime");
        // Blocks a second start within 86400 units of SystemClock.Now after the last one, even
        // though the noon hour spans many ticks.
        if (MonoSingleton<SystemClock>.Instance.Now - startTime < 86400) return;
        if (SuperChestIsOpen()) return;
        // The weekday and hour come from the device's local DateTime, while the spacing above uses
        // SystemClock.
        System.DayOfWeek week = System.DateTime.Now.DayOfWeek;
        if (week != System.DayOfWeek.Friday) return;
        int hour = System.DateTime.Now.Hour;
        if (hour == 12)
        {
            // The start time is saved as an int cast of Now before the chest itself is reset.
            PlayerPrefs.SetInt("SuperChestStartTime", (int)MonoSingleton<SystemClock>.Instance.Now);
            StartActivity();
        }
    }

    //开启活动
    void StartActivity()
    {
        MSuperChest superChest = BaseManager<MUserInfoManager>.Instance.userInfo.GetSuperChest();
        // An existing chest keeps its ValidTime; only a newly created one takes
        // superChestValidTime from ConfGame.Last().
        if (superChest == null)
        {
            superChest = new MSuperChest();
            superChest.ValidTime = ConfGame.Last().superChestValidTime;
        }
        // Both flags are cleared, so the new round starts locked and not yet claimed.
        superChest.StartTime = MonoSingleton<SystemClock>.Instance.Now;
        superChest.IsAlreadyOpenSuperChest = false;
        superChest.CanOpenChest = false;
        BaseManager<MUserInfoManager>.Instance.userInfo.SaveSuperChest(superChest);
    }



    //获取活动是否开启
    public bool SuperChestIsOpen()
    {
        // Openness is decided by MSuperChest.ActivityIsOpen, and no saved chest means closed.
        MSuperChest superChest = BaseManager<MUserInfoManager>.Instance.userInfo.GetSuperChest();
        if (superChest == null) return false;
        return superChest.ActivityIsOpen();
    }

    //活动结束
    public void SuperChestEnd()
    {
        // Resets the chest and, through ResetSuperChestTaskData, the task list, then the next
        // StartActivity sets a fresh start time.
        MSuperChest superChest = BaseManager<MUserInfoManager>.Instance.userInfo.GetSuperChest();
        if (superChest == null) return;
        superChest.Reset();
        BaseManager<MUserInfoManager>.Instance.userInfo.SaveSuperChest(superChest);
        BaseManager<MUserInfoManager>.Instance.userInfo.ResetSuperChestTaskData();
    }

    //领取奖励
    public void SuperAcceptPrize()
    {
        // Marks the prize as taken without checking CanOpenChest; IsAcceptPrize is the query for
        // that.
        MSuperChest superChest = BaseManager<MUserInfoManager>.Instance.userInfo.GetSuperChest();
        if (superChest == null) return;
        superChest.IsAlreadyOpenSuperChest = true;
        BaseManager<MUserInfoManager>.Instance.userInfo.SaveSuperChest(superChest);
    }

    //是否可以领取
    public bool IsAcceptPrize()
    {
        // Reports only CanOpenChest; IsAlreadyOpenSuperChest is not consulted here.
        MSuperChest superChest = BaseManager<MUserInfoManager>.Instance.userInfo.GetSuperChest();
        if (superChest == null) return false;
        return superChest.CanOpenChest;
    }

    public override void OnDestroy()
    {
        // Removes the same eight handlers Init added and clears IsInit before the base teardown.
        EventManager.Unsubscribe(EventManagerType.UseAddThreeMove, UseAddThreeMove);
        EventManager.Unsubscribe(EventManagerType.UseAddFiveMove, UseAddFiveMove);
        EventManager.Unsubscribe(EventManagerType.UseFrontBoosterForStartGame, UseFrontBoosterForStartGame);
        EventManager.Unsubscribe(EventManagerType.UseGameBooster, UseGameBooster);
        EventManager.Unsubscribe(EventManagerType.PassOneSecond, PassOneSecond);
        EventManager.Unsubscribe(EventManagerType.GameWin, GameWin);
        EventManager.Unsubscribe(EventManagerType.OpenOnceTreasureMapBox, OpenOnceTreasureMapBox);
        EventManager.Unsubscribe(EventManagerType.OpenOnceCrystalChest, OpenOnceCrystalChest);
        IsInit = false;
        base.OnDestroy();
    }
}
