/*
 * Wraps Unity PlayerPrefs so that every read, write, existence check and delete uses the key with
 * LoginInit.EncryptionKey put in front of it.
 */
using UnityEngine;

/// <summary>
/// Values written here must be read back through this class, because direct PlayerPrefs calls would
/// not add the prefix. If LoginInit.EncryptionKey changes between a write and a read, the read
/// looks under a different key and gets the PlayerPrefs default.
/// </summary>
public class MyPlayerPref
{
    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(LoginInit.EncryptionKey + key, value);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(LoginInit.EncryptionKey + key, value);
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(LoginInit.EncryptionKey + key, value);
    }

    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(LoginInit.EncryptionKey + key);
    }

    public static int GetInt(string key)
    {
        return PlayerPrefs.GetInt(LoginInit.EncryptionKey + key);
    }

    public static float GetFloat(string key)
    {
        return PlayerPrefs.GetFloat(LoginInit.EncryptionKey + key);
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(LoginInit.EncryptionKey + key);
    }

    /// <summary>
    /// Save takes no key and flushes all pending PlayerPrefs changes, whatever their prefix.
    /// </summary>
    public static void Save()
    {
        PlayerPrefs.Save();
    }

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(LoginInit.EncryptionKey + key);
    }
}
