using System.Collections;
using TelraTia.JsonUtilities;
using UnityEngine;

/// <summary>
/// The game's texts in the current language, read from Resources "Localization/&lt;language&gt;": a
/// JSON object of text keys to texts.
/// </summary>
public class LocalizationManager : Singleton<LocalizationManager>
{
    private const string RESOURCES_PATH = "Localization/";
    private const string DEFAULT_LANGUAGE = "EN";

    private string m_Language = DEFAULT_LANGUAGE;
    private Hashtable m_Strings = new Hashtable();

    public string Language
    {
        get { return m_Language; }
    }

    /// <summary>
    /// The key itself when the language has no text for it.
    /// </summary>
    public string GetLocalizedString(string key)
    {
        string text = m_Strings[key] as string;
        if (text == null)
        {
            Debug.LogWarning("LocalizationManager: no " + m_Language + " text for " + key);
            return key;
        }
        return text;
    }

    protected override void Initialize()
    {
        base.Initialize();

        TextAsset strings = Resources.Load<TextAsset>(RESOURCES_PATH + m_Language);
        if (strings != null)
        {
            m_Strings = LandanoJson.jsonDecode(strings.text) as Hashtable ?? new Hashtable();
        }
    }
}
