/*
 * Declares three clip sources; AudioClip is 0 and so the default ClipType.
 */
namespace pridaza
{
	public enum ClipType
	{
		AudioClip,
		ClipFromSoundManager,
        ClipFromGroup
	}
}
