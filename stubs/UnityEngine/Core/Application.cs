// Stand-in for Unity's Application (UnityEngine): paths beside Game.dll, fixed device facts.
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        Android = 11
    }

    public enum SystemLanguage
    {
        ChineseSimplified = 40,
        English = 10,
        Portuguese = 28,
        Turkish = 37
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        public static string dataPath
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(Application).Assembly.Location), "Assets"); }
        }

        public static string streamingAssetsPath
        {
            // Built from dataPath as a plain folder; on Android, Unity gives a path inside the APK
            // that plain file reads can't open.
            get { return dataPath + "/StreamingAssets"; }
        }

        // Set by Engine.Start.
        public static string persistentDataPath { get; internal set; }

        public static string version
        {
            get { return "1.0"; }
        }

        public static string identifier
        {
            get { return "com.standin.game"; }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        // Nothing is opened: the url is recorded in Engine.OpenedUrls and written to the log.
        public static void OpenURL(string url)
        {
            Engine.OpenedUrls.Add(url);
            Debug.Log("OpenURL: " + url);
        }
    }
}
