using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The level being played: its design, colours, moves left, goals, rule and chosen boosters.
/// </summary>
public class SessionInfo
{
    public enum SelectMoveBooster
    {
        None,
        Use,
        UnUse
    }

    static readonly ItemColor[] colors = { ItemColor.Red, ItemColor.Green, ItemColor.Blue, ItemColor.Yellow, ItemColor.Purple, ItemColor.Orange };

    public static SessionInfo current;

    public LevelRule rule = new LevelRule();
    public LevelDesign design;
    /// <summary>
    /// The level's colours: the first colorCount of Red, Green, Blue, Yellow, Purple, Orange.
    /// </summary>
    public Dictionary<int, ItemColor> colorMask = new Dictionary<int, ItemColor>();
    /// <summary>
    /// Booster prefabs chosen to run next.
    /// </summary>
    public List<IBooster> mBooster = new List<IBooster>();
    public SelectMoveBooster selectMoveBoosterResult = SelectMoveBooster.None;

    int movesCount;
    int score;
    List<ILevelGoal> goals;

    /// <summary>
    /// Moves start from the design's original count (the cached design's count may have changed)
    /// plus the extra moves bought before the level.
    /// </summary>
    public SessionInfo(LevelDesign design)
    {
        this.design = design;
        for (int i = 0; i < design.colorCount && i < colors.Length; i++)
        {
            colorMask[i] = colors[i];
        }
        movesCount = design.originMovesCount + BaseManager<LevelHelper>.Instance.ExtraMove;
        goals = design.goals.Select(ILevelGoal.Create).ToList();
    }

    public void BurnMove()
    {
        movesCount--;
        EventManager.Fire(EventManagerType.MoveCountChange);
    }

    public void AddMove(int count = 1)
    {
        movesCount += count;
        EventManager.Fire(EventManagerType.MoveCountChange);
    }

    public int GetMovesCount()
    {
        return movesCount;
    }

    public void AddScorePoint(int points)
    {
        score += points;
    }

    public bool IsCompleteTarget()
    {
        return goals.All(g => g.IsComplete());
    }

    public IEnumerable<ILevelGoal> GetGoals()
    {
        return goals;
    }
}
