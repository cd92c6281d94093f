using System.Collections.Generic;
using System.Linq;
using Assets.Game.Scripts.DataManager.Table;
using UnityEngine;
using Xunit;

public class ObstacleTests
{
    /// <summary>
    /// The bombs' classes belong to the bombs issue; their prefabs come with it.
    /// </summary>
    static readonly string[] bombs = { "NodeGrayBomb", "HorVCrossGrayBomb", "CrossGrayBomb" };

    static IEnumerable<ISlotContent> ContentsOf(Slot slot)
    {
        var contents = new List<ISlotContent> { slot.chip, slot.block, slot.cage, slot.chip ? slot.chip.chipModifier : null };
        return contents.Concat(slot.modifiers).Where(c => c);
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
                foreach (SlotContent info in settings.content.Where(c => !bombs.Contains(c.name)))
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
