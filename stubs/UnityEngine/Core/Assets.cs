// Stand-in for Unity's TextAsset, Resources, AssetBundle and AssetBundleManifest (UnityEngine):
// assets are files under Application.dataPath; prefabs are view files built as templates.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        internal TextAsset(byte[] bytes)
        {
            data = bytes;
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(data); }
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return AssetFiles.Load(cache, Path.Combine(Application.dataPath, "Resources"), path, typeof(T), false) as T;
        }
    }

    public class AssetBundleManifest : Object
    {
        internal AssetBundleManifest()
        {
        }

        public string[] GetAllDependencies(string assetBundleName)
        {
            // Always empty here; Unity lists the bundles that the named bundle depends on, as
            // recorded in the manifest.
            return new string[0];
        }
    }

    // A bundle is a folder: name.json/.txt are TextAssets, name.prefab a GameObject template,
    // other asset types are blank placeholders named after the asset.
    public class AssetBundle : Object
    {
        readonly string folder;
        readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        AssetBundle(string folder)
        {
            this.folder = folder;
            name = Path.GetFileName(folder);
        }

        public static AssetBundle LoadFromFile(string path)
        {
            // Only a folder counts as a bundle here; Unity reads a bundle file and gives null when
            // it can't load one.
            return Directory.Exists(path) ? new AssetBundle(path) : null;
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return AssetFiles.Load(cache, folder, name, typeof(T), true) as T;
        }

        public Object LoadAsset(string name)
        {
            return AssetFiles.Load(cache, folder, name, typeof(Object), true);
        }

        /// <summary>
        /// Does nothing: loaded assets stay cached and alive even with true, whereas Unity frees
        /// the bundle and, given true, destroys what was loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }

    internal static class AssetFiles
    {
        // Loaded once per type and path (again once destroyed).
        internal static Object Load(Dictionary<string, Object> cache, string folder, string path, Type type, bool placeholders)
        {
            string key = type.FullName + ":" + path;
            Object asset;
            if (!cache.TryGetValue(key, out asset) || asset == null)
            {
                asset = Read(folder, path, type, placeholders);
                cache[key] = asset;
            }
            return asset;
        }

        static Object Read(string folder, string path, Type type, bool placeholders)
        {
            string file = Path.Combine(folder, path);
            if (type == typeof(AssetBundleManifest))
            {
                return new AssetBundleManifest { name = path };
            }
            if (type.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab"))
            {
                return ViewLoader.LoadPrefab(file + ".prefab");
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (string ext in new[] { ".json", ".txt", ".bytes" })
                {
                    if (File.Exists(file + ext))
                    {
                        return new TextAsset(File.ReadAllBytes(file + ext)) { name = Path.GetFileName(path) };
                    }
                }
            }
            if (placeholders && type != typeof(Object) && type != typeof(GameObject) && type != typeof(TextAsset) && !type.IsAbstract)
            {
                Object placeholder = (Object)Activator.CreateInstance(type, true);
                placeholder.name = Path.GetFileName(path);
                return placeholder;
            }
            return null;
        }
    }
}
