/*
 * Wraps PlayerPrefs for int, float and string values and passes each key through WraperKey, which
 * returns it unchanged, so the wrapped and plain names address the same entry.
 */
using UnityEngine;

public static class CacheUtil
{
    private static string WraperKey(string key) {
        return key;
    }

    public static void SaveInt(string key, int value)
    {
        PlayerPrefs.SetInt(WraperKey(key), value);
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        // Copies a value found only under the plain key over to the wrapped key before reading.
        if (!PlayerPrefs.HasKey(WraperKey(key)) && PlayerPrefs.HasKey(key))
        {
            SaveInt(key, PlayerPrefs.GetInt(key, defaultValue));
        }
        // Unlike GetFloat and GetString, this read uses the plain key; a missing key yields
        // defaultValue.
        if (PlayerPrefs.HasKey(key)) {
            return PlayerPrefs.GetInt(key, defaultValue);
        }
        return defaultValue;
    }

    public static void SaveFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(WraperKey(key), value);
    }

    public static float GetFloat(string key, float defaultValue = 0f)
    {
        if (!PlayerPrefs.HasKey(WraperKey(key)) && PlayerPrefs.HasKey(key))
        {
            SaveFloat(key, PlayerPrefs.GetFloat(key));
        }
        return PlayerPrefs.GetFloat(WraperKey(key), defaultValue);
    }

    public static void SaveString(string key, string value)
    {
        PlayerPrefs.SetString(WraperKey(key), value);
    }

    public static string GetString(string key, string defaultValue = "")
    {
        if (!PlayerPrefs.HasKey(WraperKey(key)) && PlayerPrefs.HasKey(key))
        {
            SaveString(key, PlayerPrefs.GetString(key));
        }
        return PlayerPrefs.GetString(WraperKey(key), defaultValue);
    }

    /// <summary>
    /// 是否有该key
    /// </summary>
    /// <param name="key">Key.</param>
    public static bool HasKey(string key)
    {
       // Checks only the wrapped key, so a value stored under just the plain key would report
       // false.
       return PlayerPrefs.HasKey(WraperKey(key));
    }
}
