using System.Collections;

/// <summary>
/// An ingredient (cell 32): a chip of no colour that falls with the others and is collected when
/// it reaches the bottom of its column or a slot with an IngredientHolder (FieldAssistant).
/// </summary>
public class IngredientChip : IChip, IDestroyable
{
    public int destroyReward
    {
        get { return 1; }
    }

    public IEnumerator Destroying()
    {
        SoundPlay.PlaySFX("item_giantpinata_3");
        yield break;
    }
}
