/// <summary>
/// Two values: Close is 0 and so the default, Normal is 1.
/// </summary>
public enum ButtonType
{
    Close,
    Normal
}
