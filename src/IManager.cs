/// <summary>
/// Declares an Init, Reset and Clear contract for manager classes.
/// </summary>
public interface IManager {
	void Init ();
	void Reset ();
	void Clear ();
}
