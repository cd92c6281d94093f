namespace Solsalor.Audio
{
    /// <summary>
    /// A content's sound effects, played by clip name.
    /// </summary>
    public class ContentSound
    {
        public void Play(string clip)
        {
            SoundPlay.PlaySFX(clip);
        }
    }
}
