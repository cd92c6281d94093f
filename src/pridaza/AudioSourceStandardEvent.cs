/*
 * Lists start, enable, visibility, mouse, 3D and 2D collision, trigger and particle events;
 * OnStart is 0 and so the default.
 */
namespace pridaza
{
	public enum AudioSourceStandardEvent 
	{
		OnStart,
		OnVisible,
		OnInvisible,
		OnCollisionEnter,
		OnCollisionExit,
		OnTriggerEnter,
		OnTriggerExit,
		OnMouseEnter,
		OnMouseClick,
		OnEnable,
		OnDisable,
        OnCollisionEnter2D,
		OnCollisionExit2D,
		OnTriggerEnter2D,
		OnTriggerExit2D,
		OnParticleCollision
	}
}
