/*
 * Passes int and string reads and writes straight to Unity's PlayerPrefs by key; Flush calls
 * PlayerPrefs.Save to write pending changes to disk.
 */
using UnityEngine;

/// <summary>
/// Saved values, kept in PlayerPrefs; Flush writes them out.
/// </summary>
public static class PrefData
{
    /// <summary>
    /// A missing key gives 0, as PlayerPrefs.GetInt does.
    /// </summary>
    public static int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key);
    }

    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public static string GetString(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static void Flush()
    {
        PlayerPrefs.Save();
    }
}
