/*
 * Keeps a process-wide cache of loaded Unity AssetBundles keyed by bundle name, and hands out
 * sprites, prefabs and text assets from them. GetBundleFromStreaming loads a bundle from the
 * streaming assets folder on first request, stores it in bundlesDic, then loads each dependency
 * the manifest lists for it, so later asset loads find those dependencies already in memory.
 * GetBundleFromPersistent loads from the persistent data folder into the same cache, and
 * ClearBunlWithNames unloads and evicts entries. Both loaders check the cache first, so whichever
 * folder loads a name first is the one served until that name is cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Game.Scripts.DataManager
{
    public static class AssetsManager
    {
        /// <summary>
        /// Shared by both loaders; a name present here is returned without touching disk.
        /// </summary>
        public static Dictionary<string, AssetBundle> bundlesDic = new Dictionary<string, AssetBundle>();
        public static List<string> UpdateBundleList = new List<string>();
        public static List<string> LocalBundleList = new List<string>();
        /// <summary>
        /// Loaded lazily by GetStreamingDependency on first use and then kept for the rest of the
        /// process.
        /// </summary>
        private static AssetBundleManifest bundleManifest;
        /// <summary>
        /// Warms the cache with the icon bundle, which GetSprite reads from.
        /// </summary>
        public static void InitPre()
        {
            GetBundleFromStreaming("icon");
        }

        public static void InitPre(string[] bunlNames)
        {
            for (int i = 0; i < bunlNames.Length; i++)
            {
                GetBundleFromStreaming(bunlNames[i]);
            }
        }

        /// <summary>
        /// Unload(all) is passed straight through: false keeps assets already loaded from the
        /// bundle alive, true destroys them too. Names that are not cached are skipped.
        /// </summary>
        public static void ClearBunlWithNames(string[] bunlNames, bool all = false)
        {
            for (int i = 0; i < bunlNames.Length; i++)
            {
                if (bundlesDic.ContainsKey(bunlNames[i]) && bundlesDic[bunlNames[i]] != null)
                {
                    bundlesDic[bunlNames[i]].Unload(all);
                    // The key goes, so a later GetBundleFromStreaming loads the bundle again.
                    bundlesDic.Remove(bunlNames[i]);
                }
            }
        }

        /// <summary>
        /// Reads only the cache, unlike the loaders: a name that was never loaded throws
        /// KeyNotFoundException.
        /// </summary>
        public static AssetBundle GetAssetBundle(string bundleName)
        {
            return bundlesDic[bundleName];
        }

        public static Sprite GetSprite(string str)
        {
            var bundle = GetBundleFromStreaming("icon");
            return bundle.LoadAsset<Sprite>(str);
        }

        public static GameObject GetPrefab(string bundleName,string prefabName)
        {
            var bundle = GetBundleFromStreaming(bundleName);
            return bundle.LoadAsset(prefabName) as GameObject ;
        }

        /// <summary>
        /// Goes through GetAssetBundle rather than a loader, so the bundle must already be loaded,
        /// for example by InitPre.
        /// </summary>
        public static TextAsset GetText(string bundleName, string prefabName)
        {
            var bundle = GetAssetBundle(bundleName);
            return bundle.LoadAsset<TextAsset>(prefabName);
        }

        public static AssetBundle GetBundleFromStreaming(string bundleName, bool unload = true)
        {
            AssetBundle assetBundle = null;
            // A cache hit returns early and skips the dependency walk.
            if (bundlesDic.TryGetValue(bundleName, out assetBundle))
            {
                return assetBundle;
            }
            // Load failures are swallowed; a missing or unreadable file leaves assetBundle null,
            // and the method returns null without caching anything.
            try
            {
                var path = GetStreamingPath() + bundleName;
                assetBundle = AssetBundle.LoadFromFile(path);  
            }
            catch(Exception)
            {
            }
            if (assetBundle!=null)
            {
                // Stored before the dependencies are walked, so a dependency chain that leads back
                // to this bundle hits the cache instead of recursing forever.
                bundlesDic[bundleName] = assetBundle;
                
                var depence = GetStreamingDependency(bundleName);
                if (depence!=null && depence.Length>0)
                {
                    foreach (var item in depence)
                    {
                        GetBundleFromStreaming(item);
                    }
                }
                return assetBundle;
            }           
            return null;
        }

        static string[] GetStreamingDependency(string bubdleName)
        {
            if (bundleManifest==null)
            {
				// The folder's manifest bundle is loaded by the name StreamingAssets, and its
				// AssetBundleManifest supplies dependency lists for the bundles in that folder.
				var streamingBundle = AssetBundle.LoadFromFile(GetStreamingPath() + "StreamingAssets");
                bundleManifest = streamingBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
            }

            // GetAllDependencies gives direct and indirect dependencies: if A needs B and B needs
            // C, loading A loads both B and C.
            return bundleManifest.GetAllDependencies(bubdleName);
        }

        static string GetStreamingPath()
        {
            return Application.streamingAssetsPath + "/";
        }

        public static AssetBundle GetBundleFromPersistent(string bundleName, bool unload = true)
        {
            var path = GetPersistentPath() + bundleName;
            // The file check comes before the cache lookup, so a cached bundle whose persistent
            // file has since been deleted makes this return null.
            if (!System.IO.File.Exists(path))
            {
                return null;
            }
            AssetBundle assetBundle = null ;
            if (bundlesDic.TryGetValue(bundleName, out assetBundle))
            {
                return assetBundle;
            }

            try
            {
                assetBundle = AssetBundle.LoadFromFile(path);
            }
            catch (Exception)
            {
            }
            if (assetBundle != null)
            {
                // Unlike the streaming path, no dependencies are loaded here.
                bundlesDic[bundleName] = assetBundle;
				return assetBundle;
			}
			return null;
        }

        static string GetPersistentPath()
        {
            return Application.persistentDataPath + "/";
        }


    }

}
