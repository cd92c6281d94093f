using System.Collections;
using System.Linq;
using Assets.Game.Scripts.DataManager.Table;

/// <summary>
/// A booster: its Logic runs on a live copy of its prefab.
/// </summary>
public abstract class IBooster : ILiveContent
{
    public abstract IEnumerator Logic();

    public abstract string FirstMessage();

    /// <summary>
    /// The text of the goods row that sells this booster (its prefab): its description, "60" + goods id.
    /// </summary>
    public string FirstMessageLocalizedKey()
    {
        ConfGoods goods = ConfGoods.array.FirstOrDefault(g => g.prefab == name);
        return goods == null ? name : "60" + goods.id;
    }
}
