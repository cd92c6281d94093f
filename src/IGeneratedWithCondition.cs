/// <summary>
/// Adds a GenerationCondition check on top of the IGenerated marker interface.
/// </summary>
public interface IGeneratedWithCondition: IGenerated {
    bool GenerationCondition ();
}
