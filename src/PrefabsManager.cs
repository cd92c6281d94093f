/*
 * Caches assets per asset bundle. PrefabsManager maps bundle names to PrefabsDic objects and loads
 * a bundle on its first request, trying the persistent copy through AssetsManager and then the
 * streaming copy. Each PrefabsDic wraps one AssetBundle and caches prefabs, sprites, sounds and
 * text assets by name after their first successful LoadAsset. Lookups return null when the bundle
 * could not be loaded or the asset is not found. Failures are not cached, so they are tried again
 * on the next request.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Game.Scripts.DataManager;


public class PrefabsManager : CommonSingleton<PrefabsManager>
{
    public const string panelBundleName = "publicpanel";

    Dictionary<string, PrefabsDic> prefabsDics;

    public PrefabsManager()
    {
        prefabsDics = new Dictionary<string, PrefabsDic>();
    }
        
    public void Initialize(List<string> bundleNames)
    {      

    }

    public void Initialize(List<string> localBundleNames, List<string> updateBundleNames)
    {

    }

    /// <summary>
    /// Adding under an existing name replaces the wrapped bundle but keeps the assets already
    /// cached from the previous one.
    /// </summary>
    public void AddBundle(string bundleName, AssetBundle ab)
    {
        if (!prefabsDics.ContainsKey(bundleName))
        {
            prefabsDics.Add(bundleName, new PrefabsDic());
        }
        prefabsDics[bundleName].AddBundle(ab);
    }
    /// <summary>
    /// Only the cache entry is dropped; this method does not unload the AssetBundle. The next
    /// lookup for the name loads it again.
    /// </summary>
    public void ClearBundle(string bundleName)
    {
        if (prefabsDics.ContainsKey(bundleName))
        {
            prefabsDics.Remove(bundleName);
        }
    }

    void LoadBundle(string bundleName)
    {
        AssetBundle ab = null;

        // An exception from GetBundleFromPersistent is logged and treated like a null result, so
        // the streaming copy is tried next. The persistent copy wins when both exist.
        try
        {
            ab = AssetsManager.GetBundleFromPersistent(bundleName, true);
        }
        catch (System.Exception)
        {
            Debug.Log(string.Format("Not font bundle {0} int persistent", bundleName));
        }

        if (ab == null)
        {
            try
            {
                ab = AssetsManager.GetBundleFromStreaming(bundleName, true);
            }
            catch (System.Exception)
            {
                Debug.Log(string.Format("Not font bundle {0} int streaming", bundleName));
            }
        }

        // If neither source yields a bundle, nothing is registered, and the next request tries
        // both sources again.
        if (ab != null)
        {
            AddBundle(bundleName, ab);
        }
    }

    public GameObject GetPrefab(string bundleName, string prefabName)
    {
        // Loads the bundle on demand, then checks again because loading may have failed.
        if (!prefabsDics.ContainsKey(bundleName))
        {
            LoadBundle(bundleName);
        }
        if (prefabsDics.ContainsKey (bundleName))
        {
            return prefabsDics[bundleName].GetPrefab(prefabName);
        }
        return null;
    }

    public AudioClip GetSound(string bundleName, string soundName)
    {
        if (!prefabsDics.ContainsKey(bundleName))
        {
            LoadBundle(bundleName);
        }
        if (prefabsDics.ContainsKey(bundleName))
        {
            return prefabsDics[bundleName].GetSound(soundName);
        }
        return null;
    }

    public Sprite GetSprite(string bundleName, string spriteName)
    {
        if (!prefabsDics.ContainsKey(bundleName))
        {
            LoadBundle(bundleName);
        }
        if (prefabsDics.ContainsKey(bundleName))
        {
            return prefabsDics[bundleName].GetSprite(spriteName);
        }
        return null;
    }

    /// <summary>
    /// Returns the asset's text content rather than the TextAsset itself.
    /// </summary>
    public string GetText(string bundleName, string textName)
    {
        if (!prefabsDics.ContainsKey(bundleName))
        {
            LoadBundle(bundleName);
        }
        if (prefabsDics.ContainsKey(bundleName))
        {
            return prefabsDics[bundleName].GetText(textName);
        }
        return null;
    }
}


public class PrefabsDic
{
    public Dictionary<string, GameObject> prefabs;
    public Dictionary<string, Sprite> sprites;
    public Dictionary<string, AudioClip> sounds;
    public Dictionary<string, TextAsset> textAsset;

    /// <summary>
    /// Set by AddBundle, and every getter below dereferences it. PrefabsManager calls AddBundle
    /// right after it creates each PrefabsDic.
    /// </summary>
    AssetBundle assetBundle;

    public PrefabsDic()
    {
        prefabs = new Dictionary<string, GameObject>();
        sprites = new Dictionary<string, Sprite>();
        sounds = new Dictionary<string, AudioClip>();
        textAsset = new Dictionary<string, TextAsset>();
    }

    public void AddBundle(AssetBundle ab)
    {
        assetBundle = ab;
    }

    public GameObject GetPrefab(string prefabName)
    {
        if (prefabs.ContainsKey(prefabName))
        {
            return prefabs[prefabName];
        }
        else
        {
            GameObject result = assetBundle.LoadAsset<GameObject>(prefabName);
            // Only non-null results are cached, so a missing name is looked up in the bundle again
            // on each call.
            if (result != null)
            {
                prefabs[prefabName] = result;
            }
            return result;
        }
    }

    public Sprite GetSprite(string spriteName)
    {
        if (sprites.ContainsKey(spriteName))
        {
            return sprites[spriteName];
        }
        else
        {
            Sprite result = assetBundle.LoadAsset<Sprite>(spriteName);
            if (result != null)
            {
                // Later calls return the cached sprite without touching the bundle.
                sprites[spriteName] = result; 
            }
            return result;
        }
    }

    public AudioClip GetSound(string soundName)
    {
        if (sounds.ContainsKey(soundName))
        {
            return sounds[soundName];
        }
        else
        {
            AudioClip result = assetBundle.LoadAsset<AudioClip>(soundName);
            if (result != null)
            {
                sounds[soundName] = result;
            }
            return result;
        }
    }

    public string GetText(string textName)
    {
        if (textAsset.ContainsKey(textName))
        {
            // A cached TextAsset still has its text read on every call.
            return textAsset[textName].text;
        }
        else
        {
            TextAsset ta = assetBundle.LoadAsset<TextAsset>(textName);
            if (ta != null)
            {
                textAsset[textName] = ta;
                return ta.text;
            }
            return null;
        }

    }
}
