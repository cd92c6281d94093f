/// <summary>
/// Bring an amount of ingredients down to the exits: each one collected counts. The amount is
/// in "target".
/// </summary>
public class IngredientsGoal : CollectionGoal
{
    public IngredientsGoal(LevelGoalInfo info) : base(info)
    {
        remaining = info["target"].Int;
    }
}
