/// <summary>
/// Subclasses decide for each board position whether a chip may be generated there.
/// </summary>
public abstract class GeneratedChipController {
    public abstract bool CanItBeGenerated(Solsalor.GameCore.int2 position);
}
