/*
 * Lazily created singleton that instantiates effect prefabs fetched through PrefabsManager and
 * sets the layer on the whole copied hierarchy. When a positive time is given, it attaches
 * EffectContet, which runs a callback after that delay and can destroy the copy. Fight effects
 * come from the fighteffect bundle and default to the FightEffect layer.
 */
using System;
using UnityEngine;

public class EffectManager {

    public EffectManager() { }

    private static EffectManager instance = null;
    public static EffectManager Instance()
    {
        if (null == instance)
        {
            instance = new EffectManager();
        }
        return instance;
    }

    //经常使用的特效
    public GameObject ShowOnceEffect(string abName, string prefabName, float time, bool isAutoDestroy = true, int layer = 0, Action<GameObject> fun = null)
    {
        GameObject go = PrefabsManager.Instance.GetPrefab(abName, prefabName);
        GameObject effectGo = GameObject.Instantiate(go);
        // Layer 0 means the prefab's own layers are kept, so this method cannot force an effect
        // onto layer 0.
        if (layer != 0)
        {
            SetLayer(effectGo, layer);
        }

        // A time of zero or less attaches no timer, and the effect lives until something else
        // destroys it.
        if (time > 0f)
        {
            EffectContet effectContet = effectGo.AddComponent<EffectContet>();
            effectContet.ShowEffect(effectGo, time, isAutoDestroy, fun);
        }

        return effectGo;
    }

    public GameObject ShowFightOnceEffect(string prefabName, float time, bool isAutoDestroy = true, Action<GameObject> fun = null, int layer = -1)
    {
        GameObject go = PrefabsManager.Instance.GetPrefab("fighteffect", prefabName);
        GameObject effectGo = GameObject.Instantiate(go);
        // -1 selects the FightEffect layer; any other value, including 0, is applied as given.
        if (layer == -1)
        {
            SetLayer(effectGo, LayerMask.NameToLayer("FightEffect"));
        }
        else
        {
            SetLayer(effectGo, layer);
        }
        
        if (time > 0f)
        {
            // Reuses an EffectContet already on the prefab instead of adding a second one;
            // ShowEffect overwrites its fields.
            EffectContet effectContet = effectGo.transform.GetComponent<EffectContet>();
            if(effectContet == null)
            {
                effectContet = effectGo.AddComponent<EffectContet>();
            }
            effectContet.ShowEffect(effectGo, time, isAutoDestroy, fun);
        }

        return effectGo;
    }

    public GameObject GetFightEffect(string prefabName)
    {
        GameObject go = PrefabsManager.Instance.GetPrefab("fighteffect", prefabName);
        return GameObject.Instantiate(go);
    }

    public void SetLayer(GameObject obj, int layer)
    {
        // includeInactive is true so hidden children get the layer too; the array also includes
        // obj's own transform.
        Transform[] trans = obj.transform.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in trans)
        {
            t.gameObject.layer = layer;
        }
    }
}
