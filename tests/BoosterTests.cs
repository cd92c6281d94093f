/*
 * Covers the special chips and boosters: bombs made from big groups, pairs of bombs set off
 * together, in-level boosters picked from the bottom bar, front boosters chosen before a level,
 * buying boosters and extra moves with coins, locks and ad rewards. Bombs are placed either by
 * tapping painted groups or with Put, which adds a prefab's chip straight into a slot. Clearing is
 * checked on snapshots: Chips records the chip object held by each chosen slot before a tap, and
 * AssertCleared then asks about those very objects, because the slots hold refilled chips
 * afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using Solsalor.GameCore;
using UnityEngine;
using Xunit;
using static Play;

public class BoosterTests
{
    /// <summary>
    /// Path prefix of the in-level booster bar; its BoosterItem1 to BoosterItem4 hold goods 200 to
    /// 203 in the order the tests tap them.
    /// </summary>
    const string Bottom = "LevelMenuCanvas/LevelBottom/";

    /// <summary>
    /// A profile at that level (all boosters below it unlocked) with the goods given, playing level
    /// 3 as GameStart starts a level, once its target panel is gone.
    /// </summary>
    static SessionInfo StartLevelThree(int profileLevel, params int[] goods)
    {
        Play.Start(() => PlayerPrefs.SetInt("Level", profileLevel));
        foreach (int id in goods)
        {
            // One of each id listed is given, so an id listed twice gives two.
            BaseManager<MUserInfoManager>.Instance.AddGoods(id, 1);
        }
        return StartLevel(3);
    }

    static IChip Put(string prefab, int x, int y)
    {
        // Takes the IChip component off the named prefab and lets FieldAssistant.main.Add put a
        // chip into the slot, casting the result back; callers cast again to the concrete bomb
        // type when they need its fields.
        return (IChip)FieldAssistant.main.Add(Content.GetPrefab(prefab).GetComponent<IChip>(), At(x, y));
    }

    /// <summary>
    /// The chips now in the slots that pass the filter (AssertCleared: all of them gone, or none).
    /// </summary>
    static Dictionary<Slot, IChip> Chips(System.Func<Slot, bool> filter)
    {
        return Slot.all.Values.Where(filter).ToDictionary(s => s, s => s.chip);
    }

    static void AssertCleared(Dictionary<Slot, IChip> before, bool cleared)
    {
        // Uses the object's bool conversion, which is false once the chip is gone, so cleared true
        // requires every recorded chip destroyed and false requires each one still alive, wherever
        // it has since fallen.
        Assert.All(before.Values, chip => Assert.Equal(cleared, !chip));
    }

    /// <summary>
    /// Taps the slot: the chips in the slots that pass the filter are gone, all the others stay.
    /// </summary>
    static void TapClears(int x, int y, System.Func<Slot, bool> hit, float seconds = 3f)
    {
        // Both snapshots are taken before the tap, because afterwards the slots hold refilled
        // chips; each slot lands in exactly one of the two sets.
        var cleared = Chips(hit);
        var kept = Chips(s => !hit(s));
        Tap(x, y, seconds);
        AssertCleared(cleared, true);
        AssertCleared(kept, false);
    }

    [Fact]
    public void BigGroupsMakeBombsAndATappedBombClearsItsCells()
    {
        SessionInfo session = StartLevelOne();
        PaintNoGroups();
        for (int x = 0; x < 5; x++)
        {
            Paint(x, 0, ItemColor.Red);
        }
        Tap(2, 0);
        Assert.Equal(19, session.GetMovesCount());
        CrossGrayBomb rocket = At(2, 0).chip as HorVCrossGrayBomb;
        Assert.NotNull(rocket);
        Assert.Contains("Field/Slot_2_0/HorVCrossGrayBomb", Engine.Show());

        // left picks the rocket's line: true clears row 0 through (2,0), false clears column 2;
        // setting it off spends a second move, 20 down to 18 in all.
        TapClears(2, 0, s => rocket.left ? s.y == 0 : s.x == 2);
        Assert.Equal(18, session.GetMovesCount());
        Assert.False(At(2, 0).chip is IBomb);
        Assert.Equal(PlayingMode.Wait, session.rule.GetMode());

        // Seven chips make an area bomb, nine a colour bomb of their colour (which no group takes in).
        session = StartLevelOne();
        // Each new StartLevelOne gives a fresh board, so this part starts again from 20 moves.
        PaintNoGroups();
        for (int x = 0; x < 7; x++)
        {
            Paint(x, 6, ItemColor.Blue);
            Paint(x, 0, ItemColor.Red);
        }
        // The nine reds, seven on row 0 and two on row 1, join through (0,1) and (1,1) into one
        // group, which the tap at (0,0) turns into a red colour bomb.
        Paint(0, 1, ItemColor.Red);
        Paint(1, 1, ItemColor.Red);
        Tap(3, 6);
        Assert.IsType<GrayBomb>(At(3, 6).chip);
        // The neighbours at EightSideDistanceTo 1 of (3,6), on the edge row 6, are only (2,6),
        // (4,6), (2,5), (3,5) and (4,5), hence the count of 5; it is recorded after the bomb
        // appears and before it goes off.
        var area = Chips(s => s != At(3, 6) && s.position.EightSideDistanceTo(At(3, 6).position) <= 1);
        Tap(3, 6);
        Assert.Equal(5, area.Count);
        AssertCleared(area, true);

        Tap(0, 0);
        ColoredNodeBomb colorBomb = Assert.IsType<ColoredNodeBomb>(At(0, 0).chip);
        Assert.Equal(ItemColor.Red, colorBomb.color);
        Paint(1, 0, ItemColor.Red);
        Paint(2, 0, ItemColor.Red);
        // (1,0) and (2,0) are red and (1,0) touches the red bomb at (0,0), yet the group counts
        // only 2, so the bomb itself never joins a colour group.
        Assert.Equal(2, session.rule.FindGroup(At(1, 0)).Count);
        Paint(6, 3, ItemColor.Red);
        Paint(4, 4, ItemColor.Red);
        var reds = Chips(s => s.color == ItemColor.Red && s != At(0, 0));
        var others = Chips(s => s.color != ItemColor.Red && s.y > 2);
        Tap(0, 0);
        // Guards against an empty snapshot, which AssertCleared would pass without checking
        // anything.
        Assert.True(reds.Count >= 2);
        AssertCleared(reds, true);
        AssertCleared(others, false);

        // The colour bomb of no set colour (booster 102) takes one of the level's colours.
        NodeGrayBomb disco = (NodeGrayBomb)Put("NodeGrayBomb", 6, 6);
        // The colour must be one of the level's colorMask values, and its lowercased name also
        // names the effect object shown under the chip.
        Assert.True(SessionInfo.current.colorMask.ContainsValue(disco.color));
        Assert.Contains("Field/Slot_6_6/NodeGrayBomb/DiscoBomb_" + disco.color.ToString().ToLower() + "(Clone)", Engine.Show());
        // Only simple chips are counted on both sides, and the others leave out row 6, where the
        // bomb sits.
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
        PaintNoGroups();
        Put("NodeGrayBomb", 3, 3);
        Put("ColoredNodeBomb", 3, 4);
        // Covers every slot, both bombs included; one tap on the pair costs one move, and no mix
        // object outlives the blast.
        var board = Chips(s => true);
        Tap(3, 3, 5f);
        Assert.Equal(19, session.GetMovesCount());
        AssertCleared(board, true);
        Assert.Empty(ILiveContent.GetAll<IChipMix>());

        // Two area bombs: the slots up to three away from the tapped one.
        StartLevelOne();
        PaintNoGroups();
        Put("GrayBomb", 0, 0);
        Put("GrayBomb", 1, 0);
        // Distance up to 3 from the corner (0,0) gives the 4 by 4 block x 0 to 3 and y 0 to 3,
        // which is 16 slots including both bombs.
        TapClears(0, 0, s => s.position.EightSideDistanceTo(new int2(0, 0)) <= 3);

        // Two rockets: the tapped slot's row and column; a rocket and an area bomb: three rows and columns.
        StartLevelOne();
        PaintNoGroups();
        Put("HorVCrossGrayBomb", 3, 3);
        Put("HorVCrossGrayBomb", 3, 4);
        // The pair sits in column 3 at (3,3) and (3,4); only the tapped slot's row and column are
        // expected cleared, not the second rocket's row.
        TapClears(3, 3, s => s.x == 3 || s.y == 3);

        StartLevelOne();
        PaintNoGroups();
        Put("HorVCrossGrayBomb", 0, 0);
        Put("GrayBomb", 0, 1);
        // Three columns and three rows centred on the tapped (0,1): columns -1 to 1 and rows 0 to
        // 2, column -1 lying off the board, hence x <= 1 or y <= 2.
        TapClears(0, 1, s => s.x <= 1 || s.y <= 2);

        // A colour bomb and a rocket: each chip of the colour turns into a rocket, which goes off.
        StartLevelOne();
        PaintNoGroups();
        NodeGrayBomb disco = (NodeGrayBomb)Put("NodeGrayBomb", 3, 3);
        Put("HorVCrossGrayBomb", 4, 3);
        // The corners are painted the bomb's colour far from both bombs, so only the mix can reach
        // them; after 8 seconds no bomb is left on the board.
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
        // Recorded so the end can show that none of the four boosters spends a move.
        int moves = session.GetMovesCount();
        Assert.Contains(Bottom + "BoosterItem1/Count \"1\"", Engine.Show());

        // The hammer (200): the one slot picked.
        Tap(Bottom + "BoosterItem1/BoosterIcon", 0.5f);
        string screen = Engine.Show();
        Assert.Contains("LevelMenuCanvas/BoosterTip/infoBg/title \"Hammer\"", screen);
        // Picking the hammer opens its tip and highlights Slot_2_2; the tap there clears only that
        // slot, and with stock at 0 the count shows "+".
        Assert.Contains("Field/Slot_2_2/Highlight", screen);
        TapClears(2, 2, s => s.x == 2 && s.y == 2, 4f);
        Assert.Equal(0, BaseManager<MUserInfoManager>.Instance.GetGoodsCount(200));
        screen = Engine.Show();
        Assert.Contains(Bottom + "BoosterItem1/Count \"+\"", screen);
        Assert.DoesNotContain("Highlight", screen);
        Assert.DoesNotContain("BoosterTip/infoBg", screen);

        // The glove (201): the row; the big rocket (202): the column; each effect starts at the line's first slot.
        Tap(Bottom + "BoosterItem2/BoosterIcon", 0.5f);
        var row = Chips(s => s.y == 4);
        // The tap is at (1,4), yet one second in, the effect sits at slot (0,4)'s x rather than
        // the tapped slot's; the row snapshot is checked only after three more seconds.
        Tap(1, 4, 1f);
        Assert.Equal(At(0, 4).transform.position.x, At(1, 4).transform.Find("PropHorizontal-FX(Clone)").position.x);
        Engine.Run(3f);
        AssertCleared(row, true);
        Tap(Bottom + "BoosterItem3/BoosterIcon", 0.5f);
        // The column is checked at 1.5 seconds, and the effect's y then equals slot (5,0)'s; the
        // extra 2.5 seconds run before the next booster is picked.
        TapClears(5, 0, s => s.x == 5, 1.5f);
        Assert.Equal(At(5, 0).transform.position.y, At(5, 0).transform.Find("PropVertical-FX(Clone)").position.y);
        Engine.Run(2.5f);

        // The mega bomb (203) lands on the board at once.
        Tap(Bottom + "BoosterItem4/BoosterIcon", 2f);
        // No tap on the board is needed: two seconds after the pick there is exactly one GrayBomb,
        // with radius 2.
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
        Assert.True(Engine.Click(Home + "EnterGame/StartButton"));
        Assert.True(Engine.Click(Popups + "GameStartPanel(Clone)/ItemContainer/FrontBoosterItem(Clone)/Button"));
        // Six seconds cover the level start; goods 100, chosen on the start panel, then shows up
        // as one rocket held by its slot, taken from stock and gone from FrontBoosters.
        Tap(Popups + "GameStartPanel(Clone)/PlayButton/GreenImage", 6f);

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
        PaintNoGroups();
        BaseManager<MUserInfoManager>.Instance.AddCoin(2000);
        // Two rounds: each spends moves until the mode leaves Wait at 0, then buys 5 more from the
        // fail panel.
        for (int i = 0; i < 2; i++)
        {
            while (session.rule.GetMode() == PlayingMode.Wait)
            {
                // Taps go to column moves % 7 on row 0, so successive moves land in different
                // columns of the 7-wide board.
                SpendMove(session.GetMovesCount() % 7, 0);
            }
            Assert.Equal(0, session.GetMovesCount());
            Tap(Popups + "GameFailPanel(Clone)/BuyItemButton/GreenImage", 3f);
            Assert.Equal(5, session.GetMovesCount());
            Assert.Equal(PlayingMode.Wait, session.rule.GetMode());
            Assert.Contains("moveCount \"5\"", Engine.Show());
        }
        // The 500 start plus the 2000 added makes 2500; the first 5 moves cost 900 and the second
        // 1500, leaving 100.
        Assert.Equal(2500 - 900 - 1500, User.Coin);
        Assert.Single(ILiveContent.GetAll<HorVCrossGrayBomb>());
    }

    [Fact]
    public void ABoosterIsBoughtForItsPriceInCoinsButNotWithTooFewCoins()
    {
        const string Items = Popups + "GameStartPanel(Clone)/ItemContainer/";
        const string Buy = Popups + "GameBuyItemPanel(Clone)/";
        Play.Start(() => PlayerPrefs.SetInt("Level", 3));
        MUserInfoManager user = BaseManager<MUserInfoManager>.Instance;
        Assert.True(Engine.Click(Home + "EnterGame/StartButton"));

        // FrontBoosterItem#2 is the Bomb, goods 101: one purchase adds 3 to stock and costs 300 of
        // the starting 500, leaving 200.
        Assert.True(Engine.Click(Items + "FrontBoosterItem(Clone)#2/Button"));
        string screen = Engine.Show();
        Assert.Contains(Buy + "BaseBoard/ItemNameText \"Bomb\"", screen);
        Assert.Contains(Buy + "BgImage/DescriptionText \"Start the level with a bomb on the board.\"", screen);
        Assert.Contains(Buy + "BuyButton/GreenImage/Layout/CountText \"300\"", screen);
        Assert.True(Engine.Click(Buy + "BuyButton/GreenImage"));
        Assert.Equal(200, user.userInfo.Coin);
        Assert.Equal(3, user.GetGoodsCount(101));
        Assert.Contains(Items + "FrontBoosterItem(Clone)#2/count \"3\"", Engine.Show());

        // With only 200 coins left, the buy button for goods 100 changes nothing: coins stay 200
        // and stock stays 0.
        Assert.True(Engine.Click(Items + "FrontBoosterItem(Clone)/Button"));
        Assert.True(Engine.Click(Buy + "BuyButton/GreenImage"));
        Assert.Equal(200, user.userInfo.Coin);
        Assert.Equal(0, user.GetGoodsCount(100));
    }

    [Fact]
    public void ABoosterIsLockedBelowItsLevelFreeForAnAdAndTakenBackByASecondTap()
    {
        // At profile level 10 BoosterItem2 is locked; its lock shows "Lv.13" and its icon cannot
        // be clicked.
        SessionInfo session = StartLevelThree(10);
        Assert.Contains(Bottom + "BoosterItem2/LockImage", Engine.Show());
        Assert.True(Engine.Click(Bottom + "BoosterItem2/LockImage"));
        Assert.Contains("\"Lv.13\"", Engine.Show());
        Assert.False(Engine.Click(Bottom + "BoosterItem2/BoosterIcon"));

        // No stock: the buy panel, where an ad gives one.
        Assert.True(Engine.Click(Bottom + "BoosterItem1/BoosterIcon"));
        Assert.Contains(Popups + "GameBuyItemPanel(Clone)/BaseBoard/ItemNameText \"Hammer\"", Engine.Show());
        // The free button gives one hammer without picking it, so mBooster stays empty.
        Assert.True(Engine.Click(Popups + "GameBuyItemPanel(Clone)/FreeBoosterButton/BlueImage"));
        Assert.Equal(1, BaseManager<MUserInfoManager>.Instance.GetGoodsCount(200));
        Assert.Contains(Bottom + "BoosterItem1/Count \"1\"", Engine.Show());
        Assert.Empty(session.mBooster);

        // Picking takes the hammer out of stock at once, 1 to 0; tapping its icon in the tip puts
        // it back to 1 and leaves nothing active, the game waiting and no slot highlighted.
        Tap(Bottom + "BoosterItem1/BoosterIcon", 0.5f);
        Assert.Equal(0, BaseManager<MUserInfoManager>.Instance.GetGoodsCount(200));
        Tap("LevelMenuCanvas/BoosterTip/BoosterItem1/BoosterIcon");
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
        // Level 3 is loaded and started straight through LevelsManager with the profile at 8; the
        // target panel's ad button then adds 3 to the level's originMovesCount.
        Play.Start(() => PlayerPrefs.SetInt("Level", 8));
        BaseManager<LevelsManager>.Instance.loadLevel(3);
        BaseManager<LevelsManager>.Instance.StartLevel(3);
        Engine.Run(1f);
        Assert.True(Engine.Click(Popups + "GameTargetPanel(Clone)/First/ADButton"));
        Tap(Popups + "GameTargetPanel(Clone)/Second/ContinueButton/GreenImage", 2f);
        SessionInfo session = SessionInfo.current;
        Assert.Equal(PlayingMode.Wait, session.rule.GetMode());
        Assert.Equal(session.design.originMovesCount + 3, session.GetMovesCount());

        PaintNoGroups();
        // The bottom ad button stays hidden while more than 5 moves remain and shows "Free" at
        // exactly 5.
        while (session.GetMovesCount() > 5)
        {
            Assert.DoesNotContain(Bottom + "ADButton", Engine.Show());
            SpendMove(3, 0);
        }
        Assert.Contains(Bottom + "ADButton/Text \"Free\"", Engine.Show());
        Assert.Empty(ILiveContent.GetAll<IChip>(c => c is IBomb));
        // Tapping it puts one or two bombs on a board that had none, hides the button and spends
        // no move.
        Tap(Bottom + "ADButton", 3f);
        Assert.InRange(ILiveContent.GetAll<IChip>(c => c is IBomb).Count, 1, 2);
        Assert.DoesNotContain(Bottom + "ADButton", Engine.Show());
        Assert.Equal(5, session.GetMovesCount());
    }
}
