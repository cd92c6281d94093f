using System.Collections.Generic;
using System.Linq;
using Solsalor.GameCore;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BoardTests
{
    const string Pop = "UiManager/Pop/";

    /// <summary>
    /// Level 1 from the Start scene, its target panel gone, the board waiting for a move.
    /// </summary>
    static SessionInfo StartLevelOne()
    {
        Play.Start();
        Engine.Run(4f);
        Assert.Equal(PlayingMode.Wait, SessionInfo.current.rule.GetMode());
        Assert.DoesNotContain("LoadingTip", Engine.Show());
        return SessionInfo.current;
    }

    static string PathOf(Slot slot)
    {
        return "Field/" + slot.name;
    }

    /// <summary>
    /// The slot of the largest (wanted) or smallest (!wanted) group of two or more whose colour passes the filter.
    /// </summary>
    static Slot PickGroup(System.Func<ItemColor, bool> colors, bool largest)
    {
        var groups = Slot.allActive.Values.Select(s => SessionInfo.current.rule.FindGroup(s))
            .Where(g => g.Count >= 2 && colors(g[0].color)).ToList();
        if (groups.Count == 0)
        {
            return null;
        }
        return (largest ? groups.OrderByDescending(g => g.Count) : groups.OrderBy(g => g.Count)).First()[0];
    }

    static void Paint(int x, int y, ItemColor color)
    {
        ISlotContent.Repaint(Slot.all[new int2(x, y)].chip, color);
    }

    /// <summary>
    /// Every slot gets a colour in a pattern with no two same colours side by side.
    /// </summary>
    static void PaintNoGroups()
    {
        foreach (Slot slot in Slot.all.Values)
        {
            Paint(slot.x, slot.y, (slot.x + slot.y) % 2 == 0 ? ItemColor.Green : ItemColor.Yellow);
        }
    }

    static int Remaining(ItemColor color)
    {
        return SessionInfo.current.GetGoals().Cast<CollectionGoal>().Single(g => g.target.color == color).GetRemaining();
    }

    [Fact]
    public void LevelOnePlaysToAWinAndHomeAddsTheCoins()
    {
        SessionInfo session = StartLevelOne();
        for (int i = 0; i < 20 && session.rule.GetMode() == PlayingMode.Wait; i++)
        {
            Slot slot = PickGroup(c => (c == ItemColor.Red || c == ItemColor.Blue) && Remaining(c) > 0, true)
                ?? PickGroup(c => true, true);
            Assert.True(Engine.Click(PathOf(slot)));
            Engine.Run(1f);
        }
        Assert.True(session.IsCompleteTarget());
        int movesLeft = session.GetMovesCount();
        Engine.Run(5f);

        Assert.Equal(PlayingMode.YouWin, session.rule.GetMode());
        Assert.Equal(0, session.GetMovesCount());
        int reward = BaseManager<LevelHelper>.Instance.LevelClearReward;
        Assert.Equal(50 + 10 * movesLeft, reward);
        Assert.Contains("GameWinPanel(Clone)/BgImage/AwardContainer/Coin/CoinNumberText \"" + reward + "\"", Engine.Show());
        Assert.Equal(2, BaseManager<MUserInfoManager>.Instance.userInfo.Level);

        Assert.True(Engine.Click(Pop + "GameWinPanel(Clone)/ContinueButton/GreenImage"));
        Engine.Run(5f);
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.Equal(500 + reward, BaseManager<MUserInfoManager>.Instance.userInfo.Coin);
        Assert.Contains("LevelText \"2\"", Engine.Show());
    }

    [Fact]
    public void LevelOneOutOfMovesGivesUpALifeAndOffersARetry()
    {
        SessionInfo session = StartLevelOne();
        int lives = BaseManager<MLifeManager>.Instance.GetLifeCount();
        while (session.rule.GetMode() == PlayingMode.Wait)
        {
            // Two chips of a colour no goal asks for (none of the level's): each move brings no goal nearer.
            Paint(0, 0, ItemColor.Purple);
            Paint(0, 1, ItemColor.Purple);
            Assert.True(Engine.Click("Field/Slot_0_0"));
            Engine.Run(1f);
        }
        Assert.Equal(0, session.GetMovesCount());
        Assert.Contains("GameFailPanel(Clone)/BuyItemButton/GreenImage/CoinNumberText \"900\"", Engine.Show());

        Assert.True(Engine.Click(Pop + "GameFailPanel(Clone)/BaseBoard/CloseButton"));
        Engine.Run(1f);
        Assert.Equal(PlayingMode.YouLose, session.rule.GetMode());
        Assert.Equal(lives - 1, BaseManager<MLifeManager>.Instance.GetLifeCount());
        Assert.Contains("GameStartPanel(Clone)/PlayButton/GreenImage/PlayText \"Try again\"", Engine.Show());

        Assert.True(Engine.Click(Pop + "GameStartPanel(Clone)/PlayButton/GreenImage"));
        Engine.Run(1f);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal(20, SessionInfo.current.GetMovesCount());
        Assert.DoesNotContain("LoadingTip", Engine.Show());
    }

    [Fact]
    public void AGroupIsSameColourThroughFourSidesAndALoneChipCostsNoMove()
    {
        SessionInfo session = StartLevelOne();
        PaintNoGroups();
        Paint(0, 0, ItemColor.Blue);
        Paint(1, 0, ItemColor.Blue);
        Paint(1, 1, ItemColor.Blue);
        Paint(2, 2, ItemColor.Blue);

        List<Slot> group = session.rule.FindGroup(Slot.all[new int2(0, 0)]);
        Assert.Equal(new[] { "Slot_0_0", "Slot_1_0", "Slot_1_1" }, group.Select(s => s.name).OrderBy(n => n));

        Engine.Click("Field/Slot_2_2");
        Engine.Run(1f);
        Assert.Equal(20, session.GetMovesCount());
        Assert.Equal(ItemColor.Blue, Slot.all[new int2(2, 2)].color);

        Engine.Click("Field/Slot_1_1");
        Engine.Run(1f);
        Assert.Equal(19, session.GetMovesCount());
        Assert.Contains("moveCount \"19\"", Engine.Show());
    }

    [Fact]
    public void ChipsFallAndRefillSoEverySlotHoldsAChip()
    {
        StartLevelOne();
        PaintNoGroups();
        Paint(3, 0, ItemColor.Red);
        Paint(3, 1, ItemColor.Red);
        Paint(3, 2, ItemColor.Purple);
        IChip above = Slot.all[new int2(3, 2)].chip;

        Engine.Click("Field/Slot_3_0");
        Engine.Run(1f);

        Assert.Same(above, Slot.all[new int2(3, 0)].chip);
        Assert.All(Slot.all.Values, s => Assert.True(s.chip && !s.chip.destroying && s.chip.transform.parent == s.transform));
        Assert.Equal(49, ILiveContent.GetAll<SimpleChip>().Count);
    }

    [Fact]
    public void AColourGoalCountsOnlyItsColour()
    {
        StartLevelOne();
        PaintNoGroups();
        Paint(0, 0, ItemColor.Blue);
        Paint(0, 1, ItemColor.Blue);
        Paint(0, 2, ItemColor.Blue);
        Paint(5, 6, ItemColor.Green);

        Engine.Click("Field/Slot_0_1");
        Engine.Run(1f);
        Engine.Click("Field/Slot_5_6");
        Engine.Run(1f);

        Assert.Equal(7, Remaining(ItemColor.Blue));
        Assert.Equal(10, Remaining(ItemColor.Red));
        string screen = Engine.Show();
        Assert.Contains("TargetCounter/Count \"10\"", screen);
        Assert.Contains("TargetCounter#2/Count \"7\"", screen);
    }

    [Fact]
    public void ABoardWithNoGroupIsShuffledUntilItHasOne()
    {
        SessionInfo session = StartLevelOne();
        PaintNoGroups();

        FieldAssistant.main.ShuffleIfStuck(session.rule);

        Assert.Contains(Slot.all.Values, s => session.rule.FindGroup(s).Count >= 2);
        Assert.Equal(25, Slot.all.Values.Count(s => s.color == ItemColor.Green));
        Assert.Equal(24, Slot.all.Values.Count(s => s.color == ItemColor.Yellow));
    }

    [Fact]
    public void HomeStartButtonOpensTheStartPopupAndPlayEntersTheLevel()
    {
        Play.Start(() => PlayerPrefs.SetInt("Level", 2));
        Engine.Run(1f);

        Assert.True(Engine.Click("HomeScene/MainPanel/ContentInterface/HomePageInterface/EnterGame/StartButton"));
        Engine.Run(1f);
        string screen = Engine.Show();
        Assert.Contains("GameStartPanel(Clone)/TargetContainer/GoalItem(Clone)/TargetText \"15\"", screen);
        Assert.Contains("GameStartPanel(Clone)/ItemContainer/FrontBoosterItem(Clone)/BoosterIcon sprite:rocket", screen);

        Assert.True(Engine.Click(Pop + "GameStartPanel(Clone)/PlayButton/GreenImage"));
        Engine.Run(1f);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal(2, SessionInfo.current.design.number);
        Assert.Contains("moveCount \"25\"", Engine.Show());
    }
}
