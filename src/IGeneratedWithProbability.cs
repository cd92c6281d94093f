/// <summary>
/// Adds no members of its own beyond what IGenerated declares.
/// </summary>
public interface IGeneratedWithProbability : IGenerated
{
}
