/// <summary>
/// Null is 0, so an unset BoosterUseType field reads as Null.
/// </summary>
public enum BoosterUseType {
    Null,
    Front,
    Gameing
}
