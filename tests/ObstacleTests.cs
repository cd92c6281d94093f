using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Assets.Game.Scripts.DataManager.Table;
using Solsalor.GameCore;
using UnityEngine;
using Xunit;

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
        LevelsManager levels = BaseManager<LevelsManager>.Instance;
        levels.loadLevel(number);
        levels.StartLevel(number);
        Engine.Run(5f);
        Assert.Equal(PlayingMode.Wait, SessionInfo.current.rule.GetMode());
        return SessionInfo.current;
    }

    static Slot At(int x, int y)
    {
        return Slot.all[new int2(x, y)];
    }

    /// <summary>
    /// Every plain chip in a purple and orange checker (no group), then the given colours.
    /// </summary>
    static void Layout(params (int x, int y, ItemColor color)[] cells)
    {
        foreach (Slot slot in Slot.all.Values.Where(s => s.chip is SimpleChip))
        {
            ISlotContent.Repaint(slot.chip, (slot.x + slot.y) % 2 == 0 ? ItemColor.Purple : ItemColor.Orange);
        }
        foreach (var cell in cells)
        {
            ISlotContent.Repaint(At(cell.x, cell.y).chip, cell.color);
        }
    }

    static void Tap(int x, int y)
    {
        Assert.True(Engine.Click("Field/Slot_" + x + "_" + y));
        Engine.Run(2f);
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

        Layout((1, 1, ItemColor.Blue), (2, 1, ItemColor.Blue));
        Tap(1, 1);
        Assert.Equal(1, box.layer);
        Assert.Equal(1, Remaining());
        string screen = Engine.Show();
        Assert.Contains("Field/Slot_1_0/Box/Icon/layers/box1 sprite:box_1", screen);
        Assert.DoesNotContain("box2", screen);

        Layout((0, 0, ItemColor.Red), (0, 1, ItemColor.Red));
        Tap(0, 0);
        Assert.False(At(1, 0).block);
        Assert.Equal(0, Remaining());
        Assert.True(session.IsCompleteTarget());
    }

    [Fact]
    public void ACageKeepsItsChipUntilAMatchBesideItBreaksIt()
    {
        SessionInfo session = StartLevel("cage", 902);
        IChip caged = At(2, 2).chip;
        Layout((1, 2, ItemColor.Red), (2, 2, ItemColor.Red), (1, 0, ItemColor.Green), (2, 0, ItemColor.Green));

        Tap(2, 2);
        Tap(1, 2);
        Assert.Equal(20, session.GetMovesCount());

        Tap(1, 0);
        Assert.Equal(19, session.GetMovesCount());
        Assert.Same(caged, At(2, 2).chip);
        Assert.True(At(2, 2).cage);

        Layout((3, 2, ItemColor.Blue), (3, 3, ItemColor.Blue));
        Tap(3, 3);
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
        Layout((1, 2, ItemColor.Blue), (2, 2, ItemColor.Blue));
        Tap(1, 2);
        Assert.Equal(7, tower.layer);
        Assert.Equal(7, Remaining());
        Assert.All(anchor.Colonies, s => Assert.True(s.block == tower && !s.chip));

        At(2, 0).HitAndScore(HitReason.BombExplosion);
        Assert.Equal(6, tower.layer);
    }

    [Fact]
    public void AColourBoxBreaksOnlyForAMatchOfItsColour()
    {
        StartLevel("colorbox", 904);
        Assert.Contains("Field/Slot_2_0/ColorBox/Icon/RealIcon sprite:colorbox_red", Engine.Show());

        // Blue beside both: the blue box breaks, the red one stays, and the red box goal does not count it.
        Layout((1, 0, ItemColor.Blue), (1, 1, ItemColor.Blue));
        Tap(1, 0);
        Assert.False(At(0, 0).block);
        Assert.True(At(2, 0).block is ColorBox);
        Assert.Equal(1, Remaining());

        Layout((3, 0, ItemColor.Red), (3, 1, ItemColor.Red));
        Tap(3, 0);
        Assert.False(At(2, 0).block);
        Assert.Equal(0, Remaining());
    }

    [Fact]
    public void AShellOpensBesideAMatchClosesAfterAMoveAwayAndBreaksWhenHitOpen()
    {
        StartLevel("shell", 905);
        Shell shell = (Shell)At(2, 0).chip;

        Layout((1, 0, ItemColor.Blue), (1, 1, ItemColor.Blue));
        Tap(1, 0);
        Assert.True(shell.open);
        Assert.Contains("Field/Slot_2_0/Shell/Icon/open sprite:shell_open", Engine.Show());

        Layout((4, 4, ItemColor.Blue), (4, 3, ItemColor.Blue));
        Tap(4, 4);
        Assert.False(shell.open);
        Assert.Contains("Field/Slot_2_0/Shell/Icon/close sprite:shell_closed", Engine.Show());

        Layout((3, 0, ItemColor.Red), (3, 1, ItemColor.Red));
        Tap(3, 0);
        Assert.True(shell.open);
        Assert.Equal(1, Remaining());

        Layout((1, 0, ItemColor.Blue), (1, 1, ItemColor.Blue));
        Tap(1, 0);
        Assert.False(shell);
        Assert.Equal(0, Remaining());
    }

    [Fact]
    public void SlimeAndIceSpreadAfterAMoveThatDidNotHitThem()
    {
        StartLevel("slime", 906);
        FieldAssistant.main.Add<Ice>(At(4, 4));

        Layout((2, 2, ItemColor.Blue), (2, 3, ItemColor.Blue));
        Tap(2, 2);
        List<Slime> slimes = ILiveContent.GetAll<Slime>();
        Assert.Equal(2, slimes.Count);
        Assert.Equal(2, ILiveContent.GetAll<Ice>().Count);
        Assert.All(ILiveContent.GetAll<Ice>(), ice => Assert.True(ice.slot.chip && !ice.slot.chip.destroying));

        // Beside the new slime only: it breaks, so no slime spreads; the ice does.
        Layout((1, 1, ItemColor.Red), (2, 1, ItemColor.Red));
        Tap(1, 1);
        Assert.Equal(1, ILiveContent.GetAll<Slime>().Count);
        Assert.Equal(3, ILiveContent.GetAll<Ice>().Count);
        Assert.Equal(4, Remaining());
    }

    [Fact]
    public void IngredientsAreCollectedOnAnExitOrAtTheBottom()
    {
        SessionInfo session = StartLevel("ingredients", 907);

        Layout((3, 2, ItemColor.Blue), (3, 3, ItemColor.Blue));
        Tap(3, 3);
        Assert.Equal(1, Remaining());
        Assert.Single(ILiveContent.GetAll<IngredientChip>());

        Layout((1, 0, ItemColor.Red), (1, 1, ItemColor.Red), (1, 2, ItemColor.Red), (1, 3, ItemColor.Red));
        Tap(1, 0);
        Assert.Empty(ILiveContent.GetAll<IngredientChip>());
        Assert.True(session.IsCompleteTarget());
    }

    [Fact]
    public void AHoneyPotLeavesHoneyAndTheHoneyGoalCountsTheHoney()
    {
        StartLevel("honey", 908);

        Layout((1, 0, ItemColor.Blue), (1, 1, ItemColor.Blue));
        Tap(1, 0);
        Assert.False(At(2, 0).chip);
        Assert.True(At(2, 0).block is Honey);
        Assert.Equal(1, Remaining());

        Layout((3, 0, ItemColor.Red), (3, 1, ItemColor.Red));
        Tap(3, 0);
        Assert.False(At(2, 0).block);
        Assert.Equal(0, Remaining());
    }

    [Fact]
    public void ABubblePopsOnlyWithTheChipInItsOwnSlot()
    {
        StartLevel("bubble", 909);

        Layout((1, 0, ItemColor.Blue), (1, 1, ItemColor.Blue));
        Tap(1, 0);
        Assert.Single(At(2, 0).modifiers);
        Assert.Equal(1, Remaining());

        Layout((2, 0, ItemColor.Red), (2, 1, ItemColor.Red));
        Tap(2, 0);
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
        Layout((1, 2, ItemColor.Blue), (2, 2, ItemColor.Blue), (2, 1, ItemColor.Blue));
        Tap(1, 2);
        Assert.True(At(0, 2).block is IronBox);
        Assert.Equal(3, sheep.layer);

        // The level's cross bomb fires along row 0 and column 0: the box breaks, and the sheep, hit
        // in two of its slots, loses one layer.
        Tap(0, 0);
        Assert.False(At(0, 2).block);
        Assert.Equal(0, remaining(110));
        Assert.Equal(2, sheep.layer);

        // A group of seven beside the sheep leaves an area bomb and no layer; the bomb takes one.
        Layout((0, 2, ItemColor.Red), (1, 2, ItemColor.Red), (2, 2, ItemColor.Red), (0, 1, ItemColor.Red), (1, 1, ItemColor.Red), (2, 1, ItemColor.Red), (2, 0, ItemColor.Red));
        Tap(2, 1);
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
            gids.UnionWith(design.goals.Select(g => g.goalId));
        }

        // Every goal id LevelsManager turns into a goal is asked for by a shipped level.
        var known = Enumerable.Range(22, 7).Concat(new[] { 32, 33, 36, 51, 91, 127 }).Concat(Enumerable.Range(101, 23));
        Assert.Empty(known.Except(gids));
    }
}
