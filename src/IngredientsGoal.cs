/// <summary>
/// Bring an amount of ingredients down to the exits: each one collected counts.
/// </summary>
public class IngredientsGoal : CollectionGoal
{
    public IngredientsGoal(LevelGoalInfo info) : base(info)
    {
    }
}
