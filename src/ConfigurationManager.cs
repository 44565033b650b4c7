using TelraTia.JsonUtilities;
using UnityEngine;

/// <summary>
/// The game's tuning values: Resources "Configs/Configuration" (platform file first, as JSONFile
/// finds it), with Swrve's values over it when Swrve has them. A missing key gives the default.
/// </summary>
public class ConfigurationManager : Singleton<ConfigurationManager>
{
    const string CONFIG_KEY = "Configuration";

    JSONFile m_Values;

    /// <summary>
    /// Read again if the file object has been destroyed.
    /// </summary>
    JSONFile Values
    {
        get
        {
            if (m_Values == null)
            {
                m_Values = ScriptableObject.CreateInstance<JSONFile>();
                m_Values.Initialize(JSONFile.DefaultPathWithKey(CONFIG_KEY));
                m_Values.UpdateFromSwrve();
            }
            return m_Values;
        }
    }

    public bool GetBoolValue(string key, bool defaultValue = false)
    {
        return Values.GetBoolValue(key, defaultValue);
    }

    public int GetIntValue(string key, int defaultValue = 0)
    {
        return Values.GetIntValue(key, defaultValue);
    }

    public float GetFloatValue(string key, float defaultValue = 0f)
    {
        return Values.GetFloatValue(key, defaultValue);
    }

    public object GetObjectValue(string key, object defaultValue = null)
    {
        return Values.GetObjectValue(key, defaultValue);
    }
}
