using System.Collections.Generic;
using Solsalor.GameCore;

/// <summary>
/// A level as read from its file (LevelsManager.LevelDesignParse).
/// </summary>
public class LevelDesign
{
    /// <summary>
    /// The design of the level being started.
    /// </summary>
    public static LevelDesign selected;

    public int number;
    public int colorCount;
    public int2 fieldSize = new int2(0, 0);
    public int movesCount;
    public int originMovesCount;
    public string path;
    public List<LevelGoalInfo> goals = new List<LevelGoalInfo>();
    /// <summary>
    /// Playable cells only (holes are left out); each knows its own position.
    /// </summary>
    public List<SlotSettings> slots = new List<SlotSettings>();

    /// <summary>
    /// The goal with that name, or null.
    /// </summary>
    public LevelGoalInfo GetGoalInfo(string goalName)
    {
        return goals.Find(g => g.name == goalName);
    }
}
