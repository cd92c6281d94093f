/// <summary>
/// Wait: the board takes a move. Playing: a move, booster or the start is under way.
/// </summary>
public enum PlayingMode
{
    Playing,
    Wait,
    Bonus,
    YouWin,
    YouLose
}
