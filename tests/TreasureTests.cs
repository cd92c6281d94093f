/*
 * Opens the treasure map from a level 20 home screen with 3 shovels and checks digging, box timers
 * and map turnover. ShownAward reads the award panel's icon and count, and Counter turns that icon
 * into the player value it should raise, so a random award can be checked by comparing the value
 * before and after collecting. Box and map states are written into prefs as JSON before the start,
 * or saved back through userInfo during a test, to put timers where the test needs them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Play;

public class TreasureTests
{
    const string Panel = Popups + "GameExcavateTreasurePanel(Clone)/ExcavateBg/";
    const string Award = Popups + "GameAwardPanel(Clone)/BlackMask/";

    static MUserInfoManager OpenMap(Action prefs = null)
    {
        return OpenHome("TreasureButton", () =>
        {
            PlayerPrefs.SetInt("Shovel", 3);
            prefs?.Invoke();
        });
    }

    /// <summary>
    /// Unix seconds as int, the unit of the box and map time fields.
    /// </summary>
    static int Now => (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();

    // The counter an award icon stands for, as the home screen and the map show it.
    static int Counter(string icon)
    {
        MUserInfoManager user = BaseManager<MUserInfoManager>.Instance;
        // Goods icons map to goods ids; an icon not listed here and not handled below makes the
        // dictionary lookup throw.
        var goods = new Dictionary<string, int> { { "TreasureRocket", 100 }, { "TreasureBomb", 101 }, { "TreasureMagent", 102 },
            { "TreasureHammer", 200 }, { "TreasureGlove", 201 }, { "TreasureBigRocket", 202 }, { "TreasureClover", 203 } };
        switch (icon)
        {
            case "TreasureCoin": return user.userInfo.Coin;
            case "TreasureLife": return BaseManager<MLifeManager>.Instance.GetLifeCount();
            case "TreasureCrystal": return user.userInfo.Crystal;
            // Only boxes with valid 1 count; an opened box is left with valid 0.
            case "TreasureCuprumBox": return user.userInfo.GetBoxInfo().Count(b => b.type == MBox.MBoxType.CuprumBox && b.valid == 1);
            case "TreasureGoldBox": return user.userInfo.GetBoxInfo().Count(b => b.type == MBox.MBoxType.GoldBox && b.valid == 1);
            default: return user.GetGoodsCount(goods[icon]);
        }
    }

    static (string icon, int count) ShownAward()
    {
        // The sprite name comes from the ItemImage line, and the count from the number after "x"
        // on the very next line, since the dot does not cross line breaks.
        Match m = Regex.Match(Engine.Show(), "ItemImage sprite:(\\w+)\\n.*ItemCount \"x(\\d+)\"");
        Assert.True(m.Success);
        return (m.Groups[1].Value, int.Parse(m.Groups[2].Value));
    }

    [Fact]
    public void DiggingAPointSpendsAShovelAndItsAwardIsCollected()
    {
        MUserInfoManager user = OpenMap();
        Assert.Contains(Panel + "TopContainer/Shovel/ShovelCountText \"3\"", Engine.Show());

        Tap(Panel + "TreasureMapContainer/TreasureMap1/TreasurePoint4/TreasureBtn", 2.5f);
        (string icon, int count) = ShownAward();
        int before = Counter(icon);
        Assert.True(Engine.Click(Award + "CollectButton"));

        // Collecting raises the counter by exactly the shown count, takes one shovel, records
        // point 4 as dug and gives it the dug sprite.
        Assert.Equal(before + count, Counter(icon));
        Assert.Equal(2, user.userInfo.Shovel);
        Assert.Equal(new List<int> { 4 }, user.userInfo.GetCurMap().diggedPoint);
        string screen = Engine.Show();
        Assert.Contains(Panel + "TopContainer/Shovel/ShovelCountText \"2\"", screen);
        Assert.Contains("TreasurePoint4/TreasureBtn sprite:map_icon6\n", screen);
        Assert.Contains("CoinNumberText \"" + user.userInfo.Coin + "\"", screen);
    }

    [Fact]
    public void BoxOpensAfterItsTimerAndAnAdShortensIt()
    {
        // Box 1 started 100 seconds ago with 10800 seconds to run, so it shows 02:58:20 or just
        // under; box 2 started now with 28800; ids 3 and 4 are empty slots.
        string boxes = "[{\"type\":1,\"startTime\":" + (Now - 100) + ",\"timeConsuming\":10800,\"valid\":1,\"id\":1},"
            + "{\"type\":2,\"startTime\":" + Now + ",\"timeConsuming\":28800,\"valid\":1,\"id\":2},{\"id\":3},{\"id\":4}]";
        MUserInfoManager user = OpenMap(() => PlayerPrefs.SetString("BoxInfoKey", boxes));
        string box = Panel + "BottomContainer/TreasureBoxLayout/TreasureBox";
        Assert.Matches("TreasureBox1/TimeImage/TimeText \"02:58:..\"", Engine.Show());

        Assert.True(Engine.Click(box + "2/SpeedUpButton"));
        // The speed-up button takes 1800 seconds off box 2.
        Assert.Equal(28800 - 1800, user.userInfo.GetBoxInfo()[1].timeConsuming);

        List<MBox> saved = user.userInfo.GetBoxInfo();
        // Moving the start back by the full 10800 seconds ends box 1's timer, but the open button
        // appears only once the changed list is saved.
        saved[0].startTime = Now - 10800;
        Assert.DoesNotContain(box + "1/OpenButton", Engine.Show());
        user.userInfo.SaveBoxInfo(saved);
        Assert.Contains(box + "1/OpenButton [button]", Engine.Show());
        int coins = user.userInfo.Coin;
        Assert.True(Engine.Click(box + "1/OpenButton"));
        (string icon, int count) = ShownAward();
        Assert.Equal("TreasureCoin", icon);
        // A coin award of 100 to 175.
        Assert.InRange(count, 100, 175);
        Assert.True(Engine.Click(Award + "CollectButton"));

        Assert.Equal(coins + count, user.userInfo.Coin);
        Assert.Equal(0, user.userInfo.GetBoxInfo()[0].valid);
        Assert.DoesNotContain(box + "1/BoxImage", Engine.Show());
    }

    [Fact]
    public void AMapWithItsDigsUsedUpWaitsForTheNextMap()
    {
        // All ten points of the current map are dug, so no map shows and a 24 hour draw timer
        // (86400 seconds) runs from this start.
        string map = "{\"startShowMapTime\":" + (Now - 1000) + ",\"validity\":259200,\"drawMapValidity\":86400,\"diggedPoint\":[1,2,3,4,5,6,7,8,9,10]}";
        MUserInfoManager user = OpenMap(() =>
        {
            PlayerPrefs.SetString("Map", map);
            PlayerPrefs.SetInt("MapAmount", 1);
        });
        string screen = Engine.Show();
        Assert.Matches("DrawTreasureMap/TimeText \"(24:00:00|23:59:5.)\"", screen);
        Assert.DoesNotContain("TreasureMap1", screen);

        Assert.True(Engine.Click(Panel + "TreasureMapContainer/DrawTreasureMap/SpeedUpButton"));
        // The speed-up cuts 6 hours from the draw timer.
        Assert.Matches("DrawTreasureMap/TimeText \"(18:00:00|17:59:5.)\"", Engine.Show());

        MMap saved = user.userInfo.GetCurMap();
        // Moving the draw start back by its full validity ends the timer; the 1.1 second run lets
        // a clock tick bring in map 2 with no points dug.
        saved.startDrawMapTime -= saved.drawMapValidity;
        user.userInfo.SaveCurMap(saved);
        Engine.Run(1.1f);
        screen = Engine.Show();
        Assert.Contains(Panel + "TreasureMapContainer/TreasureMap2/TreasurePoint1/TreasureBtn [button]", screen);
        Assert.DoesNotContain("DrawTreasureMap", screen);
        Assert.Empty(user.userInfo.GetCurMap().diggedPoint);
        Assert.Equal(1, user.userInfo.CurrentMapShowIndex);
    }
}
