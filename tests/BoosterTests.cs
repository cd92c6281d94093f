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

        // Seven chips make an area bomb, nine a colour bomb of their colour.
        StartLevelOne();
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
        Paint(6, 3, ItemColor.Red);
        Paint(4, 4, ItemColor.Red);
        var reds = Chips(s => s.color == ItemColor.Red && s != At(0, 0));
        var others = Chips(s => s.color != ItemColor.Red && s.y > 2);
        Tap(0, 0);
        Assert.True(reds.Count >= 2);
        AssertCleared(reds, true);
        AssertCleared(others, false);
    }
}
