using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Assets.Game.Scripts.DataManager.Table;
using Solsalor.GameCore;
using UnityEngine;
using Xunit;
using static Play;

public class ObstacleTests
{
    /// <summary>
    /// The level file tests/data/NAME.json as level NUMBER (a bundle of its own), started from the
    /// home screen, its target panel gone.
    /// </summary>
    static SessionInfo StartLevel(string name, int number, [CallerFilePath] string here = "")
    {
        Play.Start(() => PlayerPrefs.SetInt("Level", 2));
        string bundle = Path.Combine(Application.streamingAssetsPath, "leveldata" + (number - 1) / 100);
        Directory.CreateDirectory(bundle);
        File.Copy(Path.Combine(Path.GetDirectoryName(here), "data", name + ".json"), Path.Combine(bundle, "level" + number + ".json"), true);
        return Play.StartLevel(number);
    }

    /// <summary>
    /// Every plain chip in a purple and orange checker (no group), then the given cells in the colour;
    /// the first of them is tapped.
    /// </summary>
    static void Blast(ItemColor color, params (int x, int y)[] cells)
    {
        PaintNoGroups(ItemColor.Purple, ItemColor.Orange);
        foreach (var cell in cells)
        {
            Paint(cell.x, cell.y, color);
        }
        Tap(cells[0].x, cells[0].y);
    }

    static int Remaining()
    {
        return SessionInfo.current.GetGoals().Single().GetRemaining();
    }

    static IEnumerable<ISlotContent> ContentsOf(Slot slot)
    {
        var contents = new List<ISlotContent> { slot.chip, slot.block, slot.cage, slot.chip ? slot.chip.chipModifier : null };
        return contents.Concat(slot.modifiers).Where(c => c);
    }

    [Fact]
    public void ABoxLosesALayerForEachMatchedChipBesideItAndCountsWhenGone()
    {
        SessionInfo session = StartLevel("box", 901);
        Box box = (Box)At(1, 0).block;
        Assert.Equal(2, box.layer);

        Blast(ItemColor.Blue, (1, 1), (2, 1));
        Assert.Equal(1, box.layer);
        Assert.Equal(1, Remaining());
        string screen = Engine.Show();
        Assert.Contains("Field/Slot_1_0/Box/Icon/layers/box1 sprite:box_1", screen);
        Assert.DoesNotContain("box2", screen);

        Blast(ItemColor.Red, (0, 0), (0, 1));
        Assert.False(At(1, 0).block);
        Assert.Equal(0, Remaining());
        Assert.True(session.IsCompleteTarget());
    }

    [Fact]
    public void ACageKeepsItsChipUntilAMatchBesideItBreaksIt()
    {
        SessionInfo session = StartLevel("cage", 902);
        IChip caged = At(2, 2).chip;
        Blast(ItemColor.Red, (2, 2), (1, 2));
        Tap(1, 2);
        Assert.Equal(20, session.GetMovesCount());

        Blast(ItemColor.Green, (1, 0), (2, 0));
        Assert.Equal(19, session.GetMovesCount());
        Assert.Same(caged, At(2, 2).chip);
        Assert.True(At(2, 2).cage);

        Blast(ItemColor.Blue, (3, 3), (3, 2));
        Assert.False(At(2, 2).cage);
        Assert.True(caged.slot.y < 2);
    }

    [Fact]
    public void ABigBlockCoversFourSlotsAndEachOfThemTakesItsHits()
    {
        StartLevel("tower", 903);
        Slot anchor = At(1, 1);
        CanTower tower = (CanTower)anchor.block;
        Assert.Equal(new[] { "Slot_1_0", "Slot_2_0", "Slot_2_1" }, anchor.Colonies.Select(s => s.name).OrderBy(n => n));
        Assert.All(anchor.Colonies, s => Assert.True(s.block == tower && !s.chip));

        // One chip beside the top-left slot, one beside the top-right one: two layers, two counted.
        Blast(ItemColor.Blue, (1, 2), (2, 2));
        Assert.Equal(7, tower.layer);
        Assert.Equal(7, Remaining());
        Assert.All(anchor.Colonies, s => Assert.True(s.block == tower && !s.chip));

        At(2, 0).HitAndScore(HitReason.BombExplosion);
        Assert.Equal(6, tower.layer);
    }

    [Fact]
    public void AColourBoxOrBalloonBreaksOnlyForAMatchOfItsColour()
    {
        SessionInfo session = StartLevel("colorbox", 904);
        Assert.Contains("Field/Slot_2_0/ColorBox/Icon/RealIcon sprite:colorbox_red", Engine.Show());

        // A blue balloon joins no group: a tap on it costs no move; a blue pair beside it breaks it.
        PaintNoGroups(ItemColor.Purple, ItemColor.Orange);
        Paint(3, 4, ItemColor.Blue);
        Paint(3, 3, ItemColor.Blue);
        Assert.Equal(2, session.rule.FindGroup(At(3, 4)).Count);
        Tap(4, 4);
        Assert.True(At(4, 4).chip is ColorBalloon);
        Assert.Equal(20, session.GetMovesCount());
        Tap(3, 4);
        Assert.False(At(4, 4).chip is ColorBalloon);

        // Blue beside both: the blue box breaks, the red one stays, and the red box goal does not count it.
        Blast(ItemColor.Blue, (1, 0), (1, 1));
        Assert.False(At(0, 0).block);
        Assert.True(At(2, 0).block is ColorBox);
        Assert.Equal(1, Remaining());

        Blast(ItemColor.Red, (3, 0), (3, 1));
        Assert.False(At(2, 0).block);
        Assert.Equal(0, Remaining());
    }

    [Fact]
    public void AShellOpensBesideAMatchClosesAfterAMoveAwayAndBreaksWhenHitOpen()
    {
        StartLevel("shell", 905);
        Shell shell = (Shell)At(2, 0).chip;

        Blast(ItemColor.Blue, (1, 0), (1, 1));
        Assert.True(shell.open);
        Assert.Contains("Field/Slot_2_0/Shell/Icon/open sprite:shell_open", Engine.Show());

        Blast(ItemColor.Blue, (4, 4), (4, 3));
        Assert.False(shell.open);
        Assert.Contains("Field/Slot_2_0/Shell/Icon/close sprite:shell_closed", Engine.Show());

        Blast(ItemColor.Red, (3, 0), (3, 1));
        Assert.True(shell.open);
        Assert.Equal(1, Remaining());

        Blast(ItemColor.Blue, (1, 0), (1, 1));
        Assert.False(shell);
        Assert.Equal(0, Remaining());
    }

    [Fact]
    public void SlimeAndIceSpreadAfterAMoveThatDidNotHitThem()
    {
        StartLevel("slime", 906);
        FieldAssistant.main.Add<Ice>(At(4, 4));

        Blast(ItemColor.Blue, (2, 2), (2, 3));
        List<Slime> slimes = ILiveContent.GetAll<Slime>();
        Assert.Equal(2, slimes.Count);
        Assert.Equal(2, ILiveContent.GetAll<Ice>().Count);
        Assert.All(ILiveContent.GetAll<Ice>(), ice => Assert.True(ice.slot.chip && !ice.slot.chip.destroying));

        // Beside the new slime only: it breaks, so no slime spreads; the ice does.
        Blast(ItemColor.Red, (1, 1), (2, 1));
        Assert.Single(ILiveContent.GetAll<Slime>());
        Assert.Equal(3, ILiveContent.GetAll<Ice>().Count);
        Assert.Equal(4, Remaining());
    }

    [Fact]
    public void IngredientsAreCollectedOnAnExitOrAtTheBottom()
    {
        SessionInfo session = StartLevel("ingredients", 907);

        Blast(ItemColor.Blue, (3, 3), (3, 2));
        Assert.Equal(1, Remaining());
        Assert.Single(ILiveContent.GetAll<IngredientChip>());

        Blast(ItemColor.Red, (1, 0), (1, 1), (1, 2), (1, 3));
        Assert.Empty(ILiveContent.GetAll<IngredientChip>());
        Assert.True(session.IsCompleteTarget());
    }

    [Fact]
    public void AHoneyPotLeavesHoneyAndTheHoneyGoalCountsTheHoney()
    {
        StartLevel("honey", 908);

        Blast(ItemColor.Blue, (1, 0), (1, 1));
        Assert.False(At(2, 0).chip);
        Assert.True(At(2, 0).block is Honey);
        Assert.Equal(1, Remaining());

        Blast(ItemColor.Red, (3, 0), (3, 1));
        Assert.False(At(2, 0).block);
        Assert.Equal(0, Remaining());
    }

    [Fact]
    public void ABubblePopsOnlyWithTheChipInItsOwnSlot()
    {
        StartLevel("bubble", 909);

        Blast(ItemColor.Blue, (1, 0), (1, 1));
        Assert.Single(At(2, 0).modifiers);
        Assert.Equal(1, Remaining());

        // The octopus beside a match shoots a bubble onto a free slot; nothing of its flight stays.
        Blast(ItemColor.Green, (3, 4), (3, 3));
        Assert.Equal(2, Slot.all.Values.Sum(s => s.modifiers.Count));
        Assert.DoesNotContain("Field/Slot_4_4/Bubble/Icon", Engine.Show());

        Blast(ItemColor.Red, (2, 0), (2, 1));
        Assert.Empty(At(2, 0).modifiers);
        Assert.Equal(0, Remaining());
    }

    [Fact]
    public void AnIronBoxAndARainbowSheepBreakOnlyFromBombs()
    {
        SessionInfo session = StartLevel("bombonly", 910);
        RainbowSheep sheep = (RainbowSheep)At(3, 1).block;
        Func<int, int> remaining = gid => session.GetGoals().Single(g => g.info.goalId == gid).GetRemaining();
        Assert.IsType<CrossGrayBomb>(At(0, 0).chip);
        Assert.Equal(3, sheep.layer);

        // A group beside both takes nothing off them.
        Blast(ItemColor.Blue, (1, 2), (2, 2), (2, 1));
        Assert.True(At(0, 2).block is IronBox);
        Assert.Equal(3, sheep.layer);

        // The level's cross bomb fires along row 0 and column 0: the box breaks, and the sheep, hit
        // in two of its slots, loses one layer.
        Tap(0, 0);
        Assert.False(At(0, 2).block);
        Assert.Equal(0, remaining(110));
        Assert.Equal(2, sheep.layer);

        // A group of seven beside the sheep leaves an area bomb and no layer; the bomb takes one.
        Blast(ItemColor.Red, (2, 1), (0, 2), (1, 2), (2, 2), (0, 1), (1, 1), (2, 0));
        Assert.Equal(2, sheep.layer);
        Slot bomb = ILiveContent.GetAll<GrayBomb>().Single().slot;
        Tap(bomb.x, bomb.y);
        Assert.Equal(1, sheep.layer);
        Assert.Equal(1, remaining(109));

        // The level's two rockets above it mix: the tapped one's row and column, and the sheep breaks.
        Tap(4, 4);
        Assert.False(At(3, 1).block);
        Assert.Equal(0, remaining(109));
        Assert.True(session.IsCompleteTarget());
    }

    [Fact]
    public void EveryShippedLevelBuildsItsBoardWithEveryGoalKind()
    {
        Play.Start(() => PlayerPrefs.SetInt("Level", 2));
        LevelsManager levels = BaseManager<LevelsManager>.Instance;
        var gids = new HashSet<int>();

        for (int n = 1; n <= ConfGame.Get(0).levelMax; n++)
        {
            levels.loadLevel(n);
            levels.StartLevel(n);
            Engine.Run(1f);
            LevelDesign design = SessionInfo.current.design;
            Assert.Equal(n, design.number);
            Assert.Equal(design.slots.Count, Slot.all.Count);
            foreach (SlotSettings settings in design.slots)
            {
                List<string> names = ContentsOf(Slot.all[settings.position]).Select(c => c.name).ToList();
                foreach (SlotContent info in settings.content)
                {
                    Assert.True(names.Remove(info.name), "level " + n + " " + settings.position.x + "," + settings.position.y + ": no " + info.name);
                }
            }
            foreach (LevelGoalInfo goal in design.goals.Where(g => g.name == "ColorCollectionGoal"))
            {
                Assert.True(SessionInfo.current.colorMask.ContainsValue(goal["color"].ItemColor), "level " + n + ": no " + goal["color"].ItemColor + " chips");
            }
            gids.UnionWith(design.goals.Select(g => g.goalId));
        }

        // Every goal id LevelsManager turns into a goal is asked for by a shipped level.
        var known = Enumerable.Range(22, 7).Concat(new[] { 32, 33, 36, 51, 91, 127 }).Concat(Enumerable.Range(101, 23));
        Assert.Empty(known.Except(gids));
    }
}
