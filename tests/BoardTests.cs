/*
 * Plays the board and the level flow end to end through the helpers imported from Play, checking
 * game state and the screen dump from Engine.Show side by side. Most tests start level one, lay a
 * known board with PaintNoGroups and Paint, tap slots by their coordinates and let Engine.Run
 * advance time before asserting. Screen checks are substring matches on object paths followed by
 * quoted text, so renaming or moving a UI object breaks them as surely as a wrong value does.
 */
using System.Collections.Generic;
using System.Linq;
using Solsalor.GameCore;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

public class BoardTests
{
    /// <summary>
    /// Finds the one collection goal aimed at the colour; Single throws when none or several match,
    /// and Cast throws if any goal of the level is not a CollectionGoal, so this only suits levels
    /// whose goals are all colour collections.
    /// </summary>
    static int Remaining(ItemColor color)
    {
        return SessionInfo.current.GetGoals().Cast<CollectionGoal>().Single(g => g.target.color == color).GetRemaining();
    }

    [Fact]
    public void LevelOnePlaysToAWinAndHomeAddsTheCoins()
    {
        SessionInfo session = StartLevelOne();
        PlayTheGoals();
        Assert.True(session.IsCompleteTarget());
        // Read before the run, because afterwards the test expects the count at 0; the reward
        // formula uses the moves left when the targets were met, so with 4 left the expected
        // reward is 50 + 40 = 90.
        int movesLeft = session.GetMovesCount();
        Engine.Run(5f);

        Assert.Equal(PlayingMode.YouWin, session.rule.GetMode());
        Assert.Equal(0, session.GetMovesCount());
        int reward = BaseManager<LevelHelper>.Instance.LevelClearReward;
        Assert.Equal(50 + 10 * movesLeft, reward);
        // The quoted number must equal the computed reward exactly, so the win panel shows the
        // same amount the coin balance grows by later.
        Assert.Contains("GameWinPanel(Clone)/BgImage/AwardContainer/Coin/CoinNumberText \"" + reward + "\"", Engine.Show());
        // The level is already 2 while the win panel is up, before Continue is tapped.
        Assert.Equal(2, User.Level);

        Tap(Popups + "GameWinPanel(Clone)/ContinueButton/GreenImage", 5f);
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        // The expected balance takes the profile to begin with 500 coins, the same start that
        // BoosterTests counts from.
        Assert.Equal(500 + reward, User.Coin);
        Assert.Contains("LevelText \"2\"", Engine.Show());
    }

    [Fact]
    public void LevelOneOutOfMovesGivesUpALifeAndOffersARetry()
    {
        SessionInfo session = StartLevelOne();
        int lives = BaseManager<MLifeManager>.Instance.GetLifeCount();
        // Every SpendMove goes to the same slot, and the loop stops once the mode leaves Wait; the
        // next lines expect that with zero moves left and the fail panel's buy button priced at
        // 900.
        while (session.rule.GetMode() == PlayingMode.Wait)
        {
            SpendMove(0, 0);
        }
        Assert.Equal(0, session.GetMovesCount());
        Assert.Contains("GameFailPanel(Clone)/BuyItemButton/GreenImage/CoinNumberText \"900\"", Engine.Show());

        // Cleared so that Assert.Single below counts only events raised by closing the fail panel:
        // exactly one whose text starts with "LogCustomEvent 3100".
        ObdetecSDK.Events.Clear();
        Tap(Popups + "GameFailPanel(Clone)/BaseBoard/CloseButton");
        Assert.Equal(PlayingMode.YouLose, session.rule.GetMode());
        Assert.Single(ObdetecSDK.Events, e => e.StartsWith("LogCustomEvent 3100"));
        // The life is lost on closing the panel, and the start panel that follows offers a retry.
        Assert.Equal(lives - 1, BaseManager<MLifeManager>.Instance.GetLifeCount());
        Assert.Contains("GameStartPanel(Clone)/PlayButton/GreenImage/PlayText \"Try again\"", Engine.Show());

        Tap(Popups + "GameStartPanel(Clone)/PlayButton/GreenImage");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        // Read through SessionInfo.current, since the retry enters the Game scene again and the
        // count to check belongs to the level now running.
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

        // Only edge neighbours join: (1,1) links to (1,0) and that to (0,0), while (2,2) touches
        // (1,1) only at a corner and stays out; the names are sorted so FindGroup's own order does
        // not matter.
        List<Slot> group = session.rule.FindGroup(At(0, 0));
        Assert.Equal(new[] { "Slot_0_0", "Slot_1_0", "Slot_1_1" }, group.Select(s => s.name).OrderBy(n => n));

        // A chip with no same-colour neighbour spends no move and stays in place; tapping a member
        // of the three-chip group then costs one, and the move counter text follows.
        Tap(2, 2);
        Assert.Equal(20, session.GetMovesCount());
        Assert.Equal(ItemColor.Blue, At(2, 2).color);

        Tap(1, 1);
        Assert.Equal(19, session.GetMovesCount());
        Assert.Contains("moveCount \"19\"", Engine.Show());
    }

    [Fact]
    public void ChipsFallAndRefillSoEverySlotHoldsAChip()
    {
        StartLevelOne();
        PaintNoGroups();
        // Clearing the red pair at y 0 and 1 in column 3 lets the purple chip at y 2 fall two
        // slots to y 0; Assert.Same checks it is that very chip object, not a new one.
        Paint(3, 0, ItemColor.Red);
        Paint(3, 1, ItemColor.Red);
        Paint(3, 2, ItemColor.Purple);
        IChip above = At(3, 2).chip;

        Tap(3, 0);

        Assert.Same(above, At(3, 0).chip);
        // Besides a chip in every slot, each must not be mid-destruction and must be parented to
        // its own slot's transform, so the falls have finished and the hierarchy matches the board
        // model.
        Assert.All(Slot.all.Values, s => Assert.True(s.chip && !s.chip.destroying && s.chip.transform.parent == s.transform));
        // 49 is one simple chip for each slot of the 7 by 7 board, so no extra chips linger after
        // the refill.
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

        // Tapping (0,1) clears the three blues, taking the blue goal from 10 to 7; the green chip
        // tapped at (5,6) is not a goal colour, so whatever it clears leaves red at 10.
        Tap(0, 1);
        Tap(5, 6);

        Assert.Equal(7, Remaining(ItemColor.Blue));
        Assert.Equal(10, Remaining(ItemColor.Red));
        string screen = Engine.Show();
        // Both counters share one object name: the plain path holds red's 10 and the #2 path
        // blue's 7, so the order of the goals on the panel is part of the check.
        Assert.Contains("TargetCounter/Count \"10\"", screen);
        Assert.Contains("TargetCounter#2/Count \"7\"", screen);
    }

    [Fact]
    public void ABoardWithNoGroupIsShuffledUntilItHasOne()
    {
        SessionInfo session = StartLevelOne();
        PaintNoGroups();

        // Called directly on a board where PaintNoGroups left no group of two or more.
        FieldAssistant.main.ShuffleIfStuck(session.rule);

        Assert.Contains(Slot.all.Values, s => session.rule.FindGroup(s).Count >= 2);
        // 25 green and 24 yellow fill all 49 slots, and the test expects exactly these counts
        // after the shuffle, so it must move chips rather than recolour them.
        Assert.Equal(25, Slot.all.Values.Count(s => s.color == ItemColor.Green));
        Assert.Equal(24, Slot.all.Values.Count(s => s.color == ItemColor.Yellow));
    }

    [Fact]
    public void HomeStartButtonOpensTheStartPopupAndPlayEntersTheLevel()
    {
        // The profile starts at level 2; the start popup shows that level's goal of 15 and a
        // rocket front booster, and Play opens level 2 with 25 moves.
        Play.Start(() => PlayerPrefs.SetInt("Level", 2));
        Engine.Run(1f);

        Tap(Home + "EnterGame/StartButton");
        string screen = Engine.Show();
        Assert.Contains("GameStartPanel(Clone)/TargetContainer/GoalItem(Clone)/TargetText \"15\"", screen);
        Assert.Contains("GameStartPanel(Clone)/ItemContainer/FrontBoosterItem(Clone)/BoosterIcon sprite:rocket", screen);

        Tap(Popups + "GameStartPanel(Clone)/PlayButton/GreenImage");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal(2, SessionInfo.current.design.number);
        Assert.Contains("moveCount \"25\"", Engine.Show());
    }
}
