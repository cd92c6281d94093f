/*
 * Checks the tutorial guides that GuideManager places under its canvas, reading them from the
 * screen text and the canvas child count. HomeAfterWin sets a level-clear reward and switches to
 * the home scene, so the home guide runs as it would after a win. TapGroup taps the first active
 * slot whose group has two or more members. The tests cover the level-one guide's steps and that
 * it does not return, the level-twelve home guide, the hideGuide switch, the level-ten guide that
 * follows a booster pick, and the level-seven start-panel guide.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Play;

public class GuideTests
{
    const string Canvas = "GuideManager/GuideCanvas/";

    // Back home after a won level: the level-clear reward plays, then HomePageInterface shows its guide.
    static string HomeAfterWin()
    {
        BaseManager<LevelHelper>.Instance.LevelClearReward = 50;
        MonoSingleton<GameBase>.Instance.SwitchScene(GameBase.Scenes.Home);
        Engine.Run(5f);
        return Engine.Show();
    }

    // Taps the first slot of a group of two or more, as a player would.
    static Slot TapGroup()
    {
        // First throws if no active slot has a group of two or more, so the board must hold such a
        // group when this runs.
        Slot slot = Slot.allActive.Values.First(s => SessionInfo.current.rule.FindGroup(s).Count >= 2);
        Tap("Field/" + slot.name);
        return slot;
    }

    static int GuidesShown()
    {
        // Guides are counted as children of the canvas, so zero means none is up.
        return MonoSingleton<GuideManager>.Instance.canvas.childCount;
    }

    [Fact]
    public void LevelOneGuideShowsOnANewProfileGoesStepByStepAndDoesNotComeBack()
    {
        StartLevelOne();
        Assert.Contains(Canvas + "GuideInGame1_0(Clone)/Des \"Tap two or more touching chips of the same colour to blast them!\"", Engine.Show());
        // With no groups on the board, the tap at (0, 0) blasts nothing and the first step stays
        // up.
        PaintNoGroups();
        Tap(0, 0);
        Assert.Contains(Canvas + "GuideInGame1_0(Clone)/Des", Engine.Show());

        // Painting (1, 0) green gives TapGroup a group to find, and the guide records the tapped
        // slot's position.
        Paint(1, 0, ItemColor.Green);
        Slot tapped = TapGroup();
        Assert.Equal(tapped.position, MonoSingleton<GuideManager>.Instance.clickSlotPosition);
        string screen = Engine.Show();
        Assert.Contains(Canvas + "GuideInGame1_1(Clone)/Des \"Collect the goal chips before you run out of moves.\"", screen);
        // Exactly one second-step description is on screen, so the step did not stack a duplicate.
        Assert.Single(Regex.Matches(screen, "GuideInGame1_1.*/Des"));
        Tap(Canvas + "GuideInGame1_1(Clone)/Continue");
        Assert.Equal(0, GuidesShown());
        TapGroup();
        Assert.Equal(0, GuidesShown());

        // Starting level 1 again after the guide finished shows no guide.
        BaseManager<LevelsManager>.Instance.StartLevel(1);
        Engine.Run(5f);
        Assert.Equal(PlayingMode.Wait, SessionInfo.current.rule.GetMode());
        Assert.Equal(0, GuidesShown());
    }

    [Fact]
    public void TreasureMapGuideShowsOnceAtLevelTwelveAndGoesOnContinue()
    {
        Play.Start(() => PlayerPrefs.SetInt("Level", 12));
        Engine.Run(1f);

        string screen = HomeAfterWin();
        Assert.Contains(Canvas + "GuideInHome12_0(Clone)/Des \"The treasure map is open! Tap it to dig.\"", screen);
        Tap(Canvas + "GuideInHome12_0(Clone)/Continue");
        Assert.Equal(0, GuidesShown());

        // A second return home does not bring the map guide back.
        Assert.DoesNotContain("GuideInHome12_0", HomeAfterWin());
    }

    [Fact]
    public void HideGuideHidesTheGuides()
    {
        Play.Start(() => PlayerPrefs.SetInt("Level", 12));
        // Set after start-up and before the trip home, so it covers both the home guide and the
        // level guide below.
        MonoSingleton<DebugConfig>.Instance.hideGuide = true;
        Engine.Run(1f);
        Assert.DoesNotContain("GuideInHome12_0", HomeAfterWin());

        StartLevel(1);
        Assert.Equal(0, GuidesShown());
        TapGroup();
        Assert.Equal(0, GuidesShown());
    }

    [Fact]
    public void HammerGuideOfLevelTenGoesOnWhenTheHammerIsPickedAndEndsWhenItHits()
    {
        Play.Start(() => PlayerPrefs.SetInt("Level", 10));
        BaseManager<MUserInfoManager>.Instance.AddGoods(200, 1);
        Assert.True(Engine.Click(Home + "EnterGame/StartButton"));
        Tap(Popups + "GameStartPanel(Clone)/PlayButton/GreenImage", 5f);
        Assert.Equal(PlayingMode.Wait, SessionInfo.current.rule.GetMode());
        Assert.Contains(Canvas + "GuideInGame10_0(Clone)/Des \"Use the hammer to smash one tile.\"", Engine.Show());

        Tap("LevelMenuCanvas/LevelBottom/BoosterItem1/BoosterIcon");
        Assert.Contains(Canvas + "GuideInGame10_1(Clone)/Des \"Tap the tile you want to smash.\"", Engine.Show());

        int moves = SessionInfo.current.GetMovesCount();
        Tap("Field/" + Slot.allActive.Values.First(s => s.chip).name, 3f);
        Assert.Equal(0, GuidesShown());
        // The hammer's hit costs no move.
        Assert.Equal(moves, SessionInfo.current.GetMovesCount());
        // Finishing the level-ten guide saves 11 under GuideFinishLevel.
        Assert.Equal(11, CacheUtil.GetInt("GuideFinishLevel"));
    }

    [Fact]
    public void FrontBoosterGuideOpensWithTheStartPanelAtLevelSevenAndGoesOnWithAPick()
    {
        Play.Start(() => PlayerPrefs.SetInt("Level", 7));
        foreach (int id in new[] { 100, 101, 102 })
        {
            BaseManager<MUserInfoManager>.Instance.AddGoods(id, 1);
        }
        Tap(Home + "EnterGame/StartButton");
        Assert.Contains(Canvas + "GuideInHome7_0(Clone)/Des \"Something new! Tap to see how it works.\"", Engine.Show());
        Tap(Canvas + "GuideInHome7_0(Clone)/Continue");
        GuideManager guide = MonoSingleton<GuideManager>.Instance;
        // Continue moves the guide to step 1 and removes its panel; the booster pick below moves
        // it to step 2.
        Assert.Equal(1, guide.guideStep);
        Assert.Equal(0, GuidesShown());

        Tap(Popups + "GameStartPanel(Clone)/ItemContainer/FrontBoosterItem(Clone)/Button");
        Assert.Equal(2, guide.guideStep);
        Assert.Contains("FrontBoosterItem(Clone)/choose", Engine.Show());
    }
}
