using System.Collections.Generic;
using System.Linq;
using Solsalor.GameCore;
using UnityEngine;
using Xunit;

public class BoosterTests
{
    const string Pop = "UiManager/Pop/";
    const string Bottom = "LevelMenuCanvas/LevelBottom/";

    /// <summary>
    /// Level 1 from the Start scene, waiting for a move, with no group of two anywhere.
    /// </summary>
    static SessionInfo StartLevelOne()
    {
        Play.Start();
        Engine.Run(4f);
        Assert.Equal(PlayingMode.Wait, SessionInfo.current.rule.GetMode());
        foreach (Slot slot in Slot.all.Values)
        {
            Paint(slot.x, slot.y, (slot.x + slot.y) % 2 == 0 ? ItemColor.Green : ItemColor.Yellow);
        }
        return SessionInfo.current;
    }

    /// <summary>
    /// A profile at that level (all boosters below it unlocked) with the goods given, playing level
    /// 3 as GameStart starts a level, once its target panel is gone.
    /// </summary>
    static SessionInfo StartLevelThree(int profileLevel, params int[] goods)
    {
        Play.Start(() => PlayerPrefs.SetInt("Level", profileLevel));
        foreach (int id in goods)
        {
            BaseManager<MUserInfoManager>.Instance.AddGoods(id, 1);
        }
        BaseManager<LevelsManager>.Instance.loadLevel(3);
        BaseManager<LevelsManager>.Instance.StartLevel(3);
        Engine.Run(5f);
        Assert.Equal(PlayingMode.Wait, SessionInfo.current.rule.GetMode());
        return SessionInfo.current;
    }

    static Slot At(int x, int y)
    {
        return Slot.all[new int2(x, y)];
    }

    static void Paint(int x, int y, ItemColor color)
    {
        ISlotContent.Repaint(At(x, y).chip, color);
    }

    static IChip Put(string prefab, int x, int y)
    {
        return (IChip)FieldAssistant.main.Add(Content.GetPrefab(prefab).GetComponent<IChip>(), At(x, y));
    }

    /// <summary>
    /// The chips now in the slots that pass the filter (AssertCleared: all of them gone, or none).
    /// </summary>
    static Dictionary<Slot, IChip> Chips(System.Func<Slot, bool> filter)
    {
        return Slot.all.Values.Where(filter).ToDictionary(s => s, s => s.chip);
    }

    /// <summary>
    /// Taps the slot and lets the board settle.
    /// </summary>
    static void Tap(int x, int y, float seconds = 3f)
    {
        Assert.True(Engine.Click("Field/Slot_" + x + "_" + y));
        Engine.Run(seconds);
    }

    static void AssertCleared(Dictionary<Slot, IChip> before, bool cleared)
    {
        Assert.All(before.Values, chip => Assert.Equal(cleared, !chip));
    }

    [Fact]
    public void BigGroupsMakeBombsAndATappedBombClearsItsCells()
    {
        SessionInfo session = StartLevelOne();
        for (int x = 0; x < 5; x++)
        {
            Paint(x, 0, ItemColor.Red);
        }
        Tap(2, 0);
        Assert.Equal(19, session.GetMovesCount());
        CrossGrayBomb rocket = At(2, 0).chip as HorVCrossGrayBomb;
        Assert.NotNull(rocket);
        Assert.Contains("Field/Slot_2_0/HorVCrossGrayBomb", Engine.Show());

        var line = Chips(s => s != At(2, 0) && (rocket.left ? s.y == 0 : s.x == 2));
        var rest = Chips(s => s != At(2, 0) && (rocket.left ? s.y != 0 : s.x != 2));
        Tap(2, 0);
        Assert.Equal(18, session.GetMovesCount());
        Assert.False(At(2, 0).chip is IBomb);
        AssertCleared(line, true);
        AssertCleared(rest, false);
        Assert.Equal(PlayingMode.Wait, session.rule.GetMode());

        // Seven chips make an area bomb, nine a colour bomb of their colour (which no group takes in).
        session = StartLevelOne();
        for (int x = 0; x < 7; x++)
        {
            Paint(x, 6, ItemColor.Blue);
            Paint(x, 0, ItemColor.Red);
        }
        Paint(0, 1, ItemColor.Red);
        Paint(1, 1, ItemColor.Red);
        Tap(3, 6);
        Assert.IsType<GrayBomb>(At(3, 6).chip);
        var area = Chips(s => s != At(3, 6) && s.position.EightSideDistanceTo(At(3, 6).position) <= 1);
        Tap(3, 6);
        Assert.Equal(5, area.Count);
        AssertCleared(area, true);

        Tap(0, 0);
        ColoredNodeBomb colorBomb = Assert.IsType<ColoredNodeBomb>(At(0, 0).chip);
        Assert.Equal(ItemColor.Red, colorBomb.color);
        Paint(1, 0, ItemColor.Red);
        Paint(2, 0, ItemColor.Red);
        Assert.Equal(2, session.rule.FindGroup(At(1, 0)).Count);
        Paint(6, 3, ItemColor.Red);
        Paint(4, 4, ItemColor.Red);
        var reds = Chips(s => s.color == ItemColor.Red && s != At(0, 0));
        var others = Chips(s => s.color != ItemColor.Red && s.y > 2);
        Tap(0, 0);
        Assert.True(reds.Count >= 2);
        AssertCleared(reds, true);
        AssertCleared(others, false);

        // The colour bomb of no set colour (booster 102) takes one of the level's colours.
        NodeGrayBomb disco = (NodeGrayBomb)Put("NodeGrayBomb", 6, 6);
        Assert.True(SessionInfo.current.colorMask.ContainsValue(disco.color));
        Assert.Contains("Field/Slot_6_6/NodeGrayBomb/DiscoBomb_" + disco.color.ToString().ToLower() + "(Clone)", Engine.Show());
        var same = Chips(s => s.color == disco.color && s.chip is SimpleChip);
        others = Chips(s => s.color != disco.color && s.chip is SimpleChip && s.y < 6);
        Tap(6, 6, 4f);
        AssertCleared(same, true);
        AssertCleared(others, false);
    }

    [Fact]
    public void BombsSideBySideMix()
    {
        // Two colour bombs: the whole board.
        SessionInfo session = StartLevelOne();
        Put("NodeGrayBomb", 3, 3);
        Put("ColoredNodeBomb", 3, 4);
        var board = Chips(s => true);
        Tap(3, 3, 5f);
        Assert.Equal(19, session.GetMovesCount());
        AssertCleared(board, true);
        Assert.Empty(ILiveContent.GetAll<IChipMix>());

        // Two area bombs: the slots up to three away from the tapped one.
        StartLevelOne();
        Put("GrayBomb", 0, 0);
        Put("GrayBomb", 1, 0);
        var near = Chips(s => s.position.EightSideDistanceTo(new int2(0, 0)) <= 3);
        var far = Chips(s => s.position.EightSideDistanceTo(new int2(0, 0)) > 3);
        Tap(0, 0);
        AssertCleared(near, true);
        AssertCleared(far, false);

        // Two rockets: the tapped slot's row and column; a rocket and an area bomb: three rows and columns.
        StartLevelOne();
        Put("HorVCrossGrayBomb", 3, 3);
        Put("HorVCrossGrayBomb", 3, 4);
        var cross = Chips(s => s.x == 3 || s.y == 3);
        var rest = Chips(s => s.x != 3 && s.y != 3);
        Tap(3, 3);
        AssertCleared(cross, true);
        AssertCleared(rest, false);

        StartLevelOne();
        Put("HorVCrossGrayBomb", 0, 0);
        Put("GrayBomb", 0, 1);
        var wide = Chips(s => s.x <= 1 || s.y <= 2);
        rest = Chips(s => s.x > 1 && s.y > 2);
        Tap(0, 1);
        AssertCleared(wide, true);
        AssertCleared(rest, false);

        // A colour bomb and a rocket: each chip of the colour turns into a rocket, which goes off.
        StartLevelOne();
        NodeGrayBomb disco = (NodeGrayBomb)Put("NodeGrayBomb", 3, 3);
        Put("HorVCrossGrayBomb", 4, 3);
        Paint(0, 0, disco.color);
        Paint(6, 6, disco.color);
        var corners = Chips(s => (s.x == 0 && s.y == 0) || (s.x == 6 && s.y == 6));
        Tap(3, 3, 8f);
        AssertCleared(corners, true);
        Assert.Empty(ILiveContent.GetAll<IChip>(c => c is IBomb));
        Assert.Equal(PlayingMode.Wait, SessionInfo.current.rule.GetMode());
    }

    [Fact]
    public void EachInLevelBoosterClearsWhatItShouldAndItsCountDrops()
    {
        SessionInfo session = StartLevelThree(20, 200, 201, 202, 203);
        int moves = session.GetMovesCount();
        Assert.Contains(Bottom + "BoosterItem1/Count \"1\"", Engine.Show());

        // The hammer (200): the one slot picked.
        Assert.True(Engine.Click(Bottom + "BoosterItem1/BoosterIcon"));
        Engine.Run(0.5f);
        string screen = Engine.Show();
        Assert.Contains("LevelMenuCanvas/BoosterTip/infoBg/title \"Hammer\"", screen);
        Assert.Contains("Field/Slot_2_2/Highlight", screen);
        var one = Chips(s => s.x == 2 && s.y == 2);
        var others = Chips(s => s.x != 2 || s.y != 2);
        Tap(2, 2, 4f);
        AssertCleared(one, true);
        AssertCleared(others, false);
        Assert.Equal(0, BaseManager<MUserInfoManager>.Instance.GetGoodsCount(200));
        screen = Engine.Show();
        Assert.Contains(Bottom + "BoosterItem1/Count \"+\"", screen);
        Assert.DoesNotContain("Highlight", screen);
        Assert.DoesNotContain("BoosterTip/infoBg", screen);

        // The glove (201): the row; the big rocket (202): the column.
        Assert.True(Engine.Click(Bottom + "BoosterItem2/BoosterIcon"));
        Engine.Run(0.5f);
        var row = Chips(s => s.y == 4);
        Tap(1, 4, 4f);
        AssertCleared(row, true);
        Assert.True(Engine.Click(Bottom + "BoosterItem3/BoosterIcon"));
        Engine.Run(0.5f);
        var column = Chips(s => s.x == 5);
        others = Chips(s => s.x != 5);
        Tap(5, 0, 4f);
        AssertCleared(column, true);
        AssertCleared(others, false);

        // The mega bomb (203) lands on the board at once.
        Assert.True(Engine.Click(Bottom + "BoosterItem4/BoosterIcon"));
        Engine.Run(2f);
        GrayBomb mega = Assert.Single(ILiveContent.GetAll<GrayBomb>());
        Assert.Equal(2, mega.radius);
        Assert.Contains(Bottom + "BoosterItem4/Count \"+\"", Engine.Show());

        Assert.Equal(moves, session.GetMovesCount());
        Assert.Equal(PlayingMode.Wait, session.rule.GetMode());
        Assert.Empty(session.mBooster);
    }

    [Fact]
    public void AFrontBoosterChosenBeforeTheLevelLandsOnTheBoard()
    {
        Play.Start(() => PlayerPrefs.SetInt("Level", 3));
        BaseManager<MUserInfoManager>.Instance.AddGoods(100, 1);
        Assert.True(Engine.Click("HomeScene/MainPanel/ContentInterface/HomePageInterface/EnterGame/StartButton"));
        Assert.True(Engine.Click(Pop + "GameStartPanel(Clone)/ItemContainer/FrontBoosterItem(Clone)/Button"));
        Assert.True(Engine.Click(Pop + "GameStartPanel(Clone)/PlayButton/GreenImage"));
        Engine.Run(6f);

        Assert.Equal(PlayingMode.Wait, SessionInfo.current.rule.GetMode());
        HorVCrossGrayBomb rocket = Assert.Single(ILiveContent.GetAll<HorVCrossGrayBomb>());
        Assert.Same(rocket, rocket.slot.chip);
        Assert.Equal(0, BaseManager<MUserInfoManager>.Instance.GetGoodsCount(100));
        Assert.Empty(BaseManager<LevelHelper>.Instance.FrontBoosters);
    }

    [Fact]
    public void OutOfMovesFiveMoreMovesForCoinsThenARocketWithThem()
    {
        SessionInfo session = StartLevelOne();
        BaseManager<MUserInfoManager>.Instance.AddCoin(2000);
        for (int i = 0; i < 2; i++)
        {
            while (session.rule.GetMode() == PlayingMode.Wait)
            {
                Slot slot = At(session.GetMovesCount() % 7, 0);
                Paint(slot.x, slot.y, ItemColor.Purple);
                Paint(slot.x, slot.y + 1, ItemColor.Purple);
                Tap(slot.x, slot.y, 1f);
            }
            Assert.Equal(0, session.GetMovesCount());
            Assert.True(Engine.Click(Pop + "GameFailPanel(Clone)/BuyItemButton/GreenImage"));
            Engine.Run(3f);
            Assert.Equal(5, session.GetMovesCount());
            Assert.Equal(PlayingMode.Wait, session.rule.GetMode());
            Assert.Contains("moveCount \"5\"", Engine.Show());
        }
        Assert.Equal(2500 - 900 - 1500, BaseManager<MUserInfoManager>.Instance.userInfo.Coin);
        Assert.Single(ILiveContent.GetAll<HorVCrossGrayBomb>());
    }

    [Fact]
    public void ABoosterIsBoughtForItsPriceInCoinsButNotWithTooFewCoins()
    {
        const string Items = Pop + "GameStartPanel(Clone)/ItemContainer/";
        const string Buy = Pop + "GameBuyItemPanel(Clone)/";
        Play.Start(() => PlayerPrefs.SetInt("Level", 3));
        MUserInfoManager user = BaseManager<MUserInfoManager>.Instance;
        Assert.True(Engine.Click("HomeScene/MainPanel/ContentInterface/HomePageInterface/EnterGame/StartButton"));

        Assert.True(Engine.Click(Items + "FrontBoosterItem(Clone)#2/Button"));
        string screen = Engine.Show();
        Assert.Contains(Buy + "BaseBoard/ItemNameText \"Bomb\"", screen);
        Assert.Contains(Buy + "BgImage/DescriptionText \"Start the level with a bomb on the board.\"", screen);
        Assert.Contains(Buy + "BuyButton/GreenImage/Layout/CountText \"300\"", screen);
        Assert.True(Engine.Click(Buy + "BuyButton/GreenImage"));
        Assert.Equal(200, user.userInfo.Coin);
        Assert.Equal(3, user.GetGoodsCount(101));
        Assert.Contains(Items + "FrontBoosterItem(Clone)#2/count \"3\"", Engine.Show());

        Assert.True(Engine.Click(Items + "FrontBoosterItem(Clone)/Button"));
        Assert.True(Engine.Click(Buy + "BuyButton/GreenImage"));
        Assert.Equal(200, user.userInfo.Coin);
        Assert.Equal(0, user.GetGoodsCount(100));
    }

    [Fact]
    public void ABoosterIsLockedBelowItsLevelFreeForAnAdAndTakenBackByASecondTap()
    {
        SessionInfo session = StartLevelThree(10);
        Assert.Contains(Bottom + "BoosterItem2/LockImage", Engine.Show());
        Assert.True(Engine.Click(Bottom + "BoosterItem2/LockImage"));
        Assert.Contains("\"Lv.13\"", Engine.Show());
        Assert.False(Engine.Click(Bottom + "BoosterItem2/BoosterIcon"));

        // No stock: the buy panel, where an ad gives one.
        Assert.True(Engine.Click(Bottom + "BoosterItem1/BoosterIcon"));
        Assert.Contains(Pop + "GameBuyItemPanel(Clone)/BaseBoard/ItemNameText \"Hammer\"", Engine.Show());
        Assert.True(Engine.Click(Pop + "GameBuyItemPanel(Clone)/FreeBoosterButton/BlueImage"));
        Assert.Equal(1, BaseManager<MUserInfoManager>.Instance.GetGoodsCount(200));
        Assert.Contains(Bottom + "BoosterItem1/Count \"1\"", Engine.Show());
        Assert.Empty(session.mBooster);

        Assert.True(Engine.Click(Bottom + "BoosterItem1/BoosterIcon"));
        Engine.Run(0.5f);
        Assert.Equal(0, BaseManager<MUserInfoManager>.Instance.GetGoodsCount(200));
        Assert.True(Engine.Click("LevelMenuCanvas/BoosterTip/BoosterItem1/BoosterIcon"));
        Engine.Run(1f);
        Assert.Equal(1, BaseManager<MUserInfoManager>.Instance.GetGoodsCount(200));
        Assert.Empty(session.mBooster);
        Assert.Equal(PlayingMode.Wait, session.rule.GetMode());
        string screen = Engine.Show();
        Assert.Contains(Bottom + "BoosterItem1/Count \"1\"", screen);
        Assert.DoesNotContain("Highlight", screen);
    }

    [Fact]
    public void AdsGiveThreeMovesAtTheStartAndBombsAtFiveMovesLeft()
    {
        Play.Start(() => PlayerPrefs.SetInt("Level", 8));
        BaseManager<LevelsManager>.Instance.loadLevel(3);
        BaseManager<LevelsManager>.Instance.StartLevel(3);
        Engine.Run(1f);
        Assert.True(Engine.Click(Pop + "GameTargetPanel(Clone)/First/ADButton"));
        Assert.True(Engine.Click(Pop + "GameTargetPanel(Clone)/Second/ContinueButton/GreenImage"));
        Engine.Run(2f);
        SessionInfo session = SessionInfo.current;
        Assert.Equal(PlayingMode.Wait, session.rule.GetMode());
        Assert.Equal(session.design.originMovesCount + 3, session.GetMovesCount());

        foreach (Slot slot in Slot.all.Values)
        {
            Paint(slot.x, slot.y, (slot.x + slot.y) % 2 == 0 ? ItemColor.Green : ItemColor.Yellow);
        }
        while (session.GetMovesCount() > 5)
        {
            Assert.DoesNotContain(Bottom + "ADButton", Engine.Show());
            Paint(3, 0, ItemColor.Purple);
            Paint(3, 1, ItemColor.Purple);
            Tap(3, 0, 1f);
        }
        Assert.Contains(Bottom + "ADButton/Text \"Free\"", Engine.Show());
        Assert.Empty(ILiveContent.GetAll<IChip>(c => c is IBomb));
        Assert.True(Engine.Click(Bottom + "ADButton"));
        Engine.Run(3f);
        Assert.InRange(ILiveContent.GetAll<IChip>(c => c is IBomb).Count, 1, 2);
        Assert.DoesNotContain(Bottom + "ADButton", Engine.Show());
        Assert.Equal(5, session.GetMovesCount());
    }
}
