/// <summary>
/// Declares an interface that exposes a single integer size through GetSize.
/// </summary>
public interface IBigSize {
    int GetSize ();
}
