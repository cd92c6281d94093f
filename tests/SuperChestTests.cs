/*
 * Opens the super chest from a level 20 home screen with a chest started now and valid for 48
 * hours. Game events are fired to complete its tasks, the third task's reward is claimed through
 * the chest and reward card panels, and then the super chest itself is opened. The test checks the
 * reward card's flight, the coins and goods granted, and that the chest closes with its tasks
 * reset.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class SuperChestTests
{
    const string Tasks = Popups + "GameSuperChestTaskPanel(Clone)/BaseBoard/";
    const string Rows = Tasks + "ScrollRect/Viewport/Content/SuperChestTaskItem(Clone)";
    const string Reward = Popups + "GameSuperChestRewardPanel(Clone)/BaseBoard/";

    [Fact]
    public void SuperChestTasksCountTheGamesEventsAndItsSixRewardsAreGranted()
    {
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        MUserInfoManager user = OpenHome("SuperChestButton", () =>
        {
            // Both prefs take the same second, so the 172800 second (48 hour) validity shows as
            // 48:00:00, or a few seconds less if the clock has moved.
            PlayerPrefs.SetInt("SuperChestStartTime", (int)now);
            PlayerPrefs.SetString("SuperChest", "{\"StartTime\":" + now + ",\"ValidTime\":172800}");
        });
        Assert.Matches("TimeImage/TimeText \"(48:00:00|47:59:5.)\"", Engine.Show());
        Assert.True(Engine.Click(Tasks + "OpenImage"));
        Assert.Contains("\"mission not completed!\"", Engine.Show());

        // Three wins and one opened map box are fired straight through EventManager, without
        // playing, to complete the tasks the rows count.
        for (int i = 0; i < 3; i++)
        {
            EventManager.Fire(EventManagerType.GameWin);
        }
        EventManager.Fire(EventManagerType.OpenOnceTreasureMapBox);
        // The third row's button leads into the chest panel; opening the chest and collecting its
        // card completes that row.
        Assert.True(Engine.Click(Rows + "#3/DoTaskButton/GreenImage"));
        Tap(Popups + "GameChestPanel(Clone)/BaseBoard/Container/ChestItem(Clone)/OpenButton/GreenImage", 2f);
        Tap(Popups + "GameRewardCardPanel(Clone)/BaseBoard/Container1/CardItem(Clone)/Button", 3f);
        Assert.True(Engine.Click(Popups + "GameRewardCardPanel(Clone)/BaseBoard/CollectButton/GreenImage"));
        Assert.True(Engine.Click(Popups + "GameChestPanel(Clone)/BaseBoard/CloseButton"));
        string screen = Engine.Show();
        Assert.Contains(Rows + "/CompleteImage", screen);
        Assert.Contains(Rows + "#2/CompleteImage", screen);
        Assert.Contains(Rows + "#3/CompleteImage", screen);
        Assert.Contains(Home + "SuperChestButton/WarnImage", screen);

        int coins = user.userInfo.Coin;
        int[] goodsIds = { 100, 101, 102, 200, 201, 202, 203 };
        // Counts taken before opening, so what the super chest grants is read as differences.
        int[] goods = goodsIds.Select(user.GetGoodsCount).ToArray();
        // The canvas sits at the screen's centre, as a screen-space canvas does: a card flies to its slot.
        GameObject.Find("UiManager").transform.position = new Vector3(360, 640, 0);
        Tap(Tasks + "OpenImage");
        Tap(Reward + "InitPartContainer/ChestImage", 8f);
        Transform board = GameObject.Find(Reward.TrimEnd('/')).transform;
        // After 8 seconds the flying card must sit exactly on its destination point, which only
        // works with the canvas placed as above.
        Assert.Equal(board.Find("MiddlePartContainer/DestinationPoint").position, board.Find("CardItem").position);
        Assert.True(Engine.Click(Reward + "ShowAwardContainer/CollectButton/GreenImage"));

        int won = user.userInfo.Coin - coins;
        // Between 1200 and 2000 coins in whole hundreds.
        Assert.InRange(won, 1200, 2000);
        Assert.Equal(0, won % 100);
        int[] added = goodsIds.Select((id, i) => user.GetGoodsCount(id) - goods[i]).ToArray();
        // Goods 100 to 102 each rise by one, and two of goods 200 to 203 rise by one, five items
        // in all.
        Assert.Equal(new[] { 1, 1, 1 }, added.Take(3));
        Assert.Equal(2, added.Skip(3).Count(n => n == 1));
        Assert.Equal(5, added.Sum());
        // Collecting closes the super chest, clears its tasks' completion and removes its home
        // button.
        Assert.False(MonoSingleton<TaskManager>.Instance.SuperChestIsOpen());
        Assert.All(user.userInfo.GetSuperChestTaskDatas(), t => Assert.False(t.AlreadyCompleteTask));
        screen = Engine.Show();
        Assert.DoesNotContain("SuperChestButton", screen);
        Assert.Contains("CoinNumberText \"" + user.userInfo.Coin + "\"", screen);
    }
}
