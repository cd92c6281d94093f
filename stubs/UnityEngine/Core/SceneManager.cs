// Stand-in for Unity's SceneManager and Scene (UnityEngine.SceneManagement): scenes are view files
// in Application.dataPath/Scenes/<name>.scene.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }

        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly string[] buildOrder = { "Start", "Home", "Game" };
        internal static Scene active = new Scene { name = "", buildIndex = -1 };

        public static Scene GetActiveScene()
        {
            return active;
        }

        // Inside a frame it takes effect at the end of the frame; outside a frame at once.
        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(sceneName);
        }

        internal static void LoadNow(string sceneName)
        {
            string file = System.IO.Path.Combine(Application.dataPath, "Scenes", sceneName + ".scene");
            if (!System.IO.File.Exists(file))
            {
                throw new ArgumentException("Scene '" + sceneName + "' not found: " + file);
            }
            Engine.DestroyRoots(false);
            active = new Scene { name = sceneName, buildIndex = Array.IndexOf(buildOrder, sceneName) };
            ViewLoader.LoadScene(file);
        }
    }
}
