using System.Collections.Generic;
using System.Linq;
using Assets.Game.Scripts.DataManager.Table;
using Xunit;

public class ObstacleTests
{
    [Fact]
    public void EveryShippedLevelParsesWithEveryGoalKind()
    {
        Play.Start(() => UnityEngine.PlayerPrefs.SetInt("Level", 2));
        LevelsManager levels = BaseManager<LevelsManager>.Instance;
        var gids = new HashSet<int>();

        for (int n = 1; n <= ConfGame.Get(0).levelMax; n++)
        {
            levels.loadLevel(n);
            LevelDesign design = levels.currLevelDesign;
            Assert.NotEmpty(design.slots);
            Assert.NotEmpty(design.goals);
            gids.UnionWith(design.goals.Select(g => g.goalId));
        }

        // Every goal id LevelsManager turns into a goal is asked for by a shipped level.
        var known = Enumerable.Range(22, 7).Concat(new[] { 32, 33, 36, 51, 91, 127 }).Concat(Enumerable.Range(101, 23));
        Assert.Empty(known.Except(gids));
    }
}
