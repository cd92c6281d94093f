/// <summary>
/// Extends IDestroyable with Explode, so every bomb is also a destroyable object.
/// </summary>
public interface IBomb : IDestroyable {
    void Explode();
}
