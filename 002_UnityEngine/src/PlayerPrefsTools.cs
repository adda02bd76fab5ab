/*
 * Stores strings as they are and booleans as the ints 1 and 0.
 */
using UnityEngine;

/// <summary>
/// Typed access to PlayerPrefs.
/// </summary>
public static class PlayerPrefsTools
{
    public static string GetData(string key)
    {
        return PlayerPrefs.GetString(key, string.Empty);
    }

    public static void SetData(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static bool GetData(string key, bool defaultValue)
    {
        // Any stored int other than 1 reads as false.
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    public static void SetData(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }
}
