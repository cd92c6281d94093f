/// <summary>
/// Declares an empty marker interface, which IGeneratedWithCondition extends.
/// </summary>
public interface IGenerated {

}
