// Stand-in for Unity's SystemInfo (UnityEngine): a device id kept in the persistent data folder.
using System;
using System.IO;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                string dir = Application.persistentDataPath;
                if (dir == null)
                {
                    return "standin-device";
                }
                string file = Path.Combine(dir, "device-id.txt");
                if (!File.Exists(file))
                {
                    Directory.CreateDirectory(dir);
                    File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                }
                return File.ReadAllText(file).Trim();
            }
        }
    }
}
