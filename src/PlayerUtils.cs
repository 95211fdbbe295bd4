/*
 * Thin PlayerPrefs wrappers: reads pass their defaults through, while each Save writes one key and
 * flushes PlayerPrefs to disk straight away.
 */
using UnityEngine;

public class PlayerUtils
{
    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static string GetString(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void Save(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        // The flush makes each write survive a crash, at the cost of a full save per call.
        PlayerPrefs.Save();
    }

    public static void Save(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }
}
