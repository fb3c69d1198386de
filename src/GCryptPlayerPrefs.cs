using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Local save store over PlayerPrefs, with the same Get/Set names as GVBCloudServiceManager so the
/// managers can write either one with the same 'pvz_...' keys. A bool is kept as 1/0; a list as its
/// count under key + ".Count" and its items under key + "." + index.
/// </summary>
public static class GCryptPlayerPrefs
{
    public static bool GetBool(string key, bool defaultValue)
    {
        return 0 != PlayerPrefs.GetInt(key, defaultValue ? 1 : 0);
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static float GetFloat(string key, float defaultValue)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public static string GetString(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    /// <summary>
    /// A key never saved gives an empty list.
    /// </summary>
    public static List<string> GetList(string key)
    {
        List<string> list = new List<string>();
        int count = PlayerPrefs.GetInt(key + ".Count", 0);
        for (int i = 0; i < count; ++i)
        {
            list.Add(PlayerPrefs.GetString(key + "." + i, string.Empty));
        }
        return list;
    }

    public static void SetList(string key, List<string> list)
    {
        int before = PlayerPrefs.GetInt(key + ".Count", 0);
        for (int i = list.Count; i < before; ++i)
        {
            PlayerPrefs.DeleteKey(key + "." + i);
        }
        PlayerPrefs.SetInt(key + ".Count", list.Count);
        for (int i = 0; i < list.Count; ++i)
        {
            PlayerPrefs.SetString(key + "." + i, list[i]);
        }
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }
}
