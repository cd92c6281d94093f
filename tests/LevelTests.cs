/*
 * Loads level 3's file through LevelsManager and checks the parsed design's size, move count,
 * goals and slot count, and that loadLevel keeps the design in designs under its number.
 */
using System.Linq;
using Xunit;

public class LevelTests
{
    [Fact]
    public void LevelFileGivesSizeMovesGoalsAndHoles()
    {
        Play.Start(() => UnityEngine.PlayerPrefs.SetInt("Level", 2));
        LevelsManager levels = BaseManager<LevelsManager>.Instance;

        levels.loadLevel(3);
        LevelDesign design = levels.currLevelDesign;

        Assert.Equal(8, design.fieldSize.x);
        Assert.Equal(8, design.fieldSize.y);
        Assert.Equal(25, design.movesCount);
        Assert.Equal(new[] { 22, 26 }, design.goals.Select(g => g.goalId));
        Assert.Equal(20, design.goals[0]["color"].Int);
        Assert.Equal(60, design.slots.Count);
        Assert.Same(design, levels.designs[3]);
    }
}
