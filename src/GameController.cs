/// <summary>
/// Session flags.
/// </summary>
public class GameController
{
    /// <summary>
    /// Set once the Facebook connect prompt has been shown in this run.
    /// </summary>
    public static bool IsPopConnectFBViewToday { get; set; }
}
