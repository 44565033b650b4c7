using System;
using UnityEngine;

/// <summary>
/// The game's saved values, kept in PlayerPrefs under their own keys (bools as 0/1) and written to
/// disk on every change.
/// </summary>
public class SaveManager : Singleton<SaveManager>
{
    const string INSTALL_DATE_KEY = "SAVE_MANAGER_INSTALL_DATE";

    public bool ContainsKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public bool Load(string key, bool defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
    }

    public int Load(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public float Load(string key, float defaultValue)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public string Load(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public void Save(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
        PlayerPrefs.Save();
    }

    public void Save(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    public void Save(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
        PlayerPrefs.Save();
    }

    public void Save(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }

    public void Remove(string key)
    {
        PlayerPrefs.DeleteKey(key);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Records the install date the first time it runs on a device; later calls do nothing.
    /// </summary>
    public void LogNewInstall()
    {
        if (!ContainsKey(INSTALL_DATE_KEY))
        {
            Save(INSTALL_DATE_KEY, DateTime.UtcNow.ToString("yyyy-MM-dd"));
            Debug.Log("SaveManager: new install");
        }
    }
}
