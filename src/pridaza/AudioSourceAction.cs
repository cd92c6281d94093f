/*
 * Declares audio source actions; None is 0 and so the default.
 */
namespace pridaza
{
	public enum AudioSourceAction
	{
		None,
		Play,
		PlayLoop,
        PlayCapped,
        Stop
	}
}
