using System.Collections.Generic;

/// <summary>
/// A level goal: goal class name, the gid from the level file, and its parameters.
/// </summary>
public class LevelGoalInfo
{
    public string name;
    public int goalId;
    public List<LevelParameter> parameters = new List<LevelParameter>();

    public LevelGoalInfo(string name, int goalId)
    {
        this.name = name;
        this.goalId = goalId;
    }

    public LevelParameter this[string parameterName]
    {
        get { return LevelParameter.Find(parameters, parameterName); }
    }
}
