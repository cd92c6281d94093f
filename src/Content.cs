using UnityEngine;

/// <summary>
/// The board's prefabs (contents, slots, boosters), from one bundle; a content's prefab is named
/// after its class.
/// </summary>
public static class Content
{
    public const string bundleName = "fightprefab";

    public static GameObject GetPrefab(string name)
    {
        return CommonSingleton<PrefabsManager>.Instance.GetPrefab(bundleName, name);
    }

    /// <summary>
    /// A new free instance of the reference (by default the prefab of T), not yet in a slot.
    /// </summary>
    public static T Emit<T>(T reference = null) where T : ILiveContent
    {
        if (reference == null)
        {
            reference = GetPrefab(typeof(T).Name).GetComponent<T>();
        }
        GameObject go = Object.Instantiate(reference.gameObject);
        go.name = reference.name;
        T content = go.GetComponent<T>();
        IChip chip = content as IChip;
        if (chip != null)
        {
            chip.original = reference as ISlotContent;
        }
        return content;
    }
}
