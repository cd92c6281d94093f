/*
 * Opens the daily task list from a level 20 home screen through the chest panel's task button,
 * with crystals set to 0 so every reward shows as an exact total. Tests cover the sign-in task,
 * how game events advance task progress against daily limits, and the reset of saved tasks dated a
 * previous day.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Play;

public class TaskTests
{
    const string Rows = Popups + "GameTaskPanel(Clone)/BaseBoard/ScrollRect/Viewport/Content/TaskItem(Clone)";

    static MUserInfoManager OpenTasks(Action prefs = null)
    {
        MUserInfoManager user = OpenHome("ChestButton", () =>
        {
            PlayerPrefs.SetInt("crystal", 0);
            // The test's own prefs run after the crystal reset, so they can override it.
            prefs?.Invoke();
        });
        Assert.True(Engine.Click(Popups + "GameChestPanel(Clone)/BaseBoard/TaskButton/GreenImage"));
        return user;
    }

    /// <summary>
    /// The first row is addressed with an empty suffix and later rows with "#2", "#3" and so on.
    /// </summary>
    static void Collect(string row)
    {
        Tap(Rows + row + "/AcceptPrizeButton/YellowImage");
    }

    [Fact]
    public void SignInByAdIsCollectedForCrystalsOncePerDay()
    {
        MUserInfoManager user = OpenTasks();

        // The first row is the sign-in task: doing it and collecting gives 25 crystals, after
        // which only its complete mark shows.
        Assert.True(Engine.Click(Rows + "/DoTaskButton/GreenImage"));
        Collect("");

        Assert.Equal(25, user.userInfo.Crystal);
        string screen = Engine.Show();
        Assert.Contains("GameTaskPanel(Clone)/BaseBoard/CrystalImage/CrystalText \"25\"", screen);
        Assert.Contains(Rows + "/CompleteImage", screen);
        Assert.DoesNotContain(Rows + "/DoTaskButton", screen);
    }

    [Fact]
    public void TaskManagerCountsTheGameEventsUpToTheDailyLimit()
    {
        MUserInfoManager user = OpenTasks();

        // Four rounds of the same three events plus one five-move use, yet row 4 shows only 1/3:
        // once counted, a booster use is not counted again while UseGameBoosterCounted is set.
        for (int i = 0; i < 4; i++)
        {
            EventManager.Fire(EventManagerType.UseAddThreeMove);
            EventManager.Fire(EventManagerType.UseGameBooster);
            EventManager.Fire(EventManagerType.UseFrontBoosterForStartGame);
        }
        EventManager.Fire(EventManagerType.UseAddFiveMove);
        Assert.Contains(Rows + "#4/TaskProgress \"1/3\"", Engine.Show());
        // Clearing the flag lets the next booster use count once more, raising the row to 2/3.
        MonoSingleton<TaskManager>.Instance.UseGameBoosterCounted = false;
        EventManager.Fire(EventManagerType.UseGameBooster);
        Assert.Contains(Rows + "#4/TaskProgress \"2/3\"", Engine.Show());

        Collect("#2");
        Collect("#2");
        Collect("#2");
        Collect("#3");
        Collect("#5");
        // Starting from 0, the five collections together give 125 crystals.
        Assert.Equal(125, user.userInfo.Crystal);
        // One more use after collecting adds progress to the third row, which then shows 1/3.
        EventManager.Fire(EventManagerType.UseAddThreeMove);
        List<MTaskData> tasks = user.userInfo.GetTaskDatas();
        Assert.Equal(3, tasks[1].TodayCompleteTime);
        Assert.Equal(1, tasks[1].CompleteTime);
        Assert.Equal(1, tasks[2].CompleteTime);
        string screen = Engine.Show();
        Assert.Contains(Rows + "#2/CompleteImage", screen);
        Assert.Contains(Rows + "#3/TaskProgress \"1/3\"", screen);
    }

    [Fact]
    public void ANewDayStartsTheTasksAgain()
    {
        // Five saved tasks dated yesterday with every counter at 1; loading them must restamp
        // today's date and zero the counters, so sign-in can be done again.
        string yesterday = DateTime.Now.AddDays(-1).ToString("yyyyMMdd");
        var saved = new List<MTaskData>();
        for (int id = 1; id <= 5; id++)
        {
            saved.Add(new MTaskData(id) { StartTime = yesterday, TodayCompleteTime = 1, TodayLimitTime = 1, CompleteTimeForOne = 1, CompleteTime = 1 });
        }
        MUserInfoManager user = OpenTasks(() => PlayerPrefs.SetString("TaskDataKey", Newtonsoft.Json.JsonConvert.SerializeObject(saved)));

        MTaskData signIn = user.userInfo.GetTaskDatas()[0];
        Assert.Equal(DateTime.Now.ToString("yyyyMMdd"), signIn.StartTime);
        Assert.Equal(0, signIn.TodayCompleteTime);
        Assert.Equal(0, signIn.CompleteTime);
        Assert.Contains(Rows + "/DoTaskButton/GreenImage [button]", Engine.Show());
    }
}
