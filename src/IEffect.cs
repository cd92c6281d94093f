/// <summary>
/// Declares no members, so implementing it adds only the type itself.
/// </summary>
public interface IEffect
{
}
