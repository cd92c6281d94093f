/// <summary>
/// Background tracks start at no = -1, so login is 0, main 1 and game 2.
/// </summary>
public enum SoundBgs
{
    no = -1,
    login = 0,
    main,
    game
}
