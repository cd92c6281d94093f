/// <summary>
/// Declares a compatibility check between an implementer and a given ILevelGoal.
/// </summary>
public interface IGoalExclusive {
    bool IsCompatibleWithGoal (ILevelGoal goal);
}
