/*
 * Drives the chest panel through taps on UI paths and checks the saved profile and the screen text
 * afterwards. StartWithCrystals writes the crystal count in OpenHome's setup callback and opens
 * the home screen through its chest button. The first test pays for the third chest, flips five
 * cards, collects, and checks that coins and goods rose by exactly the picks. It then trims the
 * saved chest list to two and reopens the panel to see it back at three. The second test covers
 * too few crystals and a chest whose timer has run out.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class ChestTests
{
    const string Chests = Popups + "GameChestPanel(Clone)/BaseBoard/Container/";
    const string Cards = Popups + "GameRewardCardPanel(Clone)/BaseBoard/";

    static MUserInfoManager StartWithCrystals(int crystals)
    {
        return OpenHome("ChestButton", () => PlayerPrefs.SetInt("crystal", crystals));
    }

    [Fact]
    public void ChestOpensForCrystalsAndThePickedCardsAreGranted()
    {
        MUserInfoManager user = StartWithCrystals(100);
        int coins = user.userInfo.Coin;
        // Goods counts before opening, keyed by id, so the later loop can check that each rose by
        // exactly the summed picks for that id, or by zero.
        var goods = new[] { 100, 101, 102, 200, 201, 202, 203 }.ToDictionary(id => id, user.GetGoodsCount);

        Assert.True(Engine.Click(Chests + "ChestItem(Clone)#3/OpenButton/GreenImage"));
        // The third chest costs 50, so 100 crystals leave 50.
        Assert.Equal(50, user.userInfo.Crystal);
        Engine.Run(2f);
        for (int i = 1; i <= 5; i++)
        {
            Tap(Cards + "Container" + i + "/CardItem(Clone)/Button", 0.8f);
        }
        Engine.Run(2f);
        List<KeyValuePair<int, int>> picked = ChestRandomReward.Instance.FinalRewardList.ToList();
        Assert.Equal(3, picked.Count);
        Assert.Contains(new KeyValuePair<int, int>(1, 300), picked);
        Assert.Contains("sprite:legendopen", Engine.Show());

        Assert.True(Engine.Click(Cards + "CollectButton/GreenImage"));
        // Picks with key 1 are counted as coins: a single (1, 300) pick adds 300.
        Assert.Equal(coins + picked.Where(p => p.Key == 1).Sum(p => p.Value), user.userInfo.Coin);
        foreach (int id in goods.Keys)
        {
            Assert.Equal(goods[id] + picked.Where(p => p.Key == id).Sum(p => p.Value), user.GetGoodsCount(id));
        }
        string screen = Engine.Show();
        Assert.Contains("CoinNumberText \"" + user.userInfo.Coin + "\"", screen);
        Assert.Contains("GameChestPanel(Clone)/BaseBoard/CrystalImage/CrystalText \"50\"", screen);
        // The countdown may tick between collecting and reading, so a full day or 23:59:5x both
        // match.
        Assert.Matches("ChestItem\\(Clone\\)#3/TimeImage/TimeText \"(1d 00:00:00|23:59:5.)\"", screen);

        // A chest list saved under an older table of two chests: the third chest joins it.
        user.userInfo.SaveChestInfo(user.userInfo.GetChestInfo().GetRange(0, 2));
        Tap(Popups + "GameChestPanel(Clone)/BaseBoard/CloseButton");
        Tap(Home + "ChestButton");
        Assert.Equal(3, user.userInfo.GetChestInfo().Count);
        Assert.Contains(Chests + "ChestItem(Clone)#3/OpenButton/GreenImage/Price/PriceText \"50\"", Engine.Show());
    }

    [Fact]
    public void ChestIsFreeOnceItsTimerRunsOutElseTooFewCrystalsLeadToTheTasks()
    {
        MUserInfoManager user = StartWithCrystals(5);
        string screen = Engine.Show();
        Assert.Contains("ChestItem(Clone)/OpenButton/GreenImage/OpenText \"Open\"", screen);
        Assert.Contains("ChestItem(Clone)#2/OpenButton/GreenImage/Price/PriceText \"25\"", screen);

        Assert.True(Engine.Click(Chests + "ChestItem(Clone)#2/OpenButton/GreenImage"));
        Assert.Contains(Popups + "GameTaskPanel(Clone)", Engine.Show());
        Assert.True(Engine.Click(Popups + "GameTaskPanel(Clone)/BaseBoard/CloseButton"));

        List<MTreasureChestInfo> chests = user.userInfo.GetChestInfo();
        // Moving StartTime back by the remaining time plus one second makes the second chest's
        // timer run out.
        chests[1].StartTime -= chests[1].OpenChestRemainTime + 1;
        user.userInfo.SaveChestInfo(chests);
        Engine.Run(1.1f);
        Assert.DoesNotContain("ChestItem(Clone)#2/OpenButton/GreenImage/Price", Engine.Show());

        Assert.True(Engine.Click(Chests + "ChestItem(Clone)#2/OpenButton/GreenImage"));
        Assert.Contains("RewardText \"Pick 2 cards\"", Engine.Show());
        Assert.Equal(5, user.userInfo.Crystal);
        // Opening the chest for free resets its StartTime to the present, within 5 seconds.
        Assert.InRange(user.userInfo.GetChestInfo()[1].StartTime, (int)MonoSingleton<SystemClock>.Instance.Now - 5, (int)MonoSingleton<SystemClock>.Instance.Now);
    }
}
