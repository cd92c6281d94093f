/// <summary>
/// Effects start at no = -1, then box_open is 0 and button is 1.
/// </summary>
public enum SoundSFX
{
    no = -1,
    box_open,
    button
}
