using System.Collections;
using TelraTia.JsonUtilities;
using TelraTia.Settings.Languages;
using UnityEngine;

using SystemLanguage = Landano.Localization.SystemLanguage;

/// <summary>
/// The game's texts in the current language, read from Resources "Localization/&lt;language&gt;": a
/// JSON object of text keys to texts. A language without its own file shows the English texts.
/// </summary>
public class LocalizationManager : Singleton<LocalizationManager>
{
    /// <summary>
    /// Language codes that a device locale names but that SystemLanguage has no member for.
    /// </summary>
    public enum eSpecialLanguageCode
    {
        NONE,
        ZH
    }

    private const string RESOURCES_PATH = "Localization/";
    private const string DEFAULT_LANGUAGE = "EN";
    private const string LANGUAGE_SAVE_KEY = "LOCALIZATION_LANGUAGE";
    private const string LOCALE_SAVE_KEY = "LOCALIZATION_CUSTOM_LOCALE";
    private const string LANGUAGE_CODES = "AF AR BE BG CA CS DA DE EL EN ES ET EU FI FO FR HE HI HR HU ID IS IT JA KO LT LV MS NB NL PL PT RO RU SK SL SV TH TR UK VI ZH ZH_HANS ZH_HANT";

    private string m_Language = DEFAULT_LANGUAGE;
    private string m_CustomLocale = string.Empty;
    private Hashtable m_Strings = new Hashtable();

    /// <summary>
    /// The upper-case language code, such as "EN" or "ZH_HANT".
    /// </summary>
    public string Language
    {
        get { return m_Language; }
    }

    /// <summary>
    /// The locale picked in the settings, such as "fr_CA"; empty until one is picked.
    /// </summary>
    public string CustomLocale
    {
        get { return m_CustomLocale; }
    }

    public SystemLanguage CurrentSystemLanguage
    {
        get { return GetSystemLanguage(m_Language); }
    }

    /// <summary>
    /// The key itself when the language has no text for it.
    /// </summary>
    public string GetLocalizedString(string key)
    {
        string text = key != null ? m_Strings[key] as string : null;
        if (text == null)
        {
            Debug.LogWarning("LocalizationManager: no " + m_Language + " text for " + key);
            return key;
        }
        return text;
    }

    /// <summary>
    /// The upper-case code of the language, or defaultCode when it has none.
    /// </summary>
    public string GetLanguageCodeFromSystemLanguage(SystemLanguage language, string defaultCode)
    {
        foreach (string code in LANGUAGE_CODES.Split(' '))
        {
            if (GetSystemLanguage(code) == language)
            {
                return code;
            }
        }
        return defaultCode;
    }

    /// <summary>
    /// Shows the texts of the language from now on, the texts on screen too, and keeps the choice
    /// for the next runs.
    /// </summary>
    public void ChangeLanguageTo(SystemLanguage language, string customLocale)
    {
        m_Language = GetLanguageCodeFromSystemLanguage(language, DEFAULT_LANGUAGE);
        m_CustomLocale = customLocale ?? string.Empty;
        SaveManager.Instance.Save(LANGUAGE_SAVE_KEY, m_Language);
        SaveManager.Instance.Save(LOCALE_SAVE_KEY, m_CustomLocale);
        LoadStrings();
        foreach (TelraTia.BelnoTra.BUIText text in Object.FindObjectsOfType<TelraTia.BelnoTra.BUIText>())
        {
            text.Localize();
        }
    }

    protected override void Initialize()
    {
        base.Initialize();

        m_Language = SaveManager.Instance.Load(LANGUAGE_SAVE_KEY, DEFAULT_LANGUAGE);
        m_CustomLocale = SaveManager.Instance.Load(LOCALE_SAVE_KEY, string.Empty);
        LoadStrings();
    }

    /// <summary>
    /// The trailing delimiter keeps a code with a script, such as ZH_HANT, whole.
    /// </summary>
    private static SystemLanguage GetSystemLanguage(string languageCode)
    {
        return LanguageData.GetSystemLanguage(languageCode + "_");
    }

    private void LoadStrings()
    {
        TextAsset strings = Resources.Load<TextAsset>(RESOURCES_PATH + m_Language) ?? Resources.Load<TextAsset>(RESOURCES_PATH + DEFAULT_LANGUAGE);
        m_Strings = strings != null ? LandanoJson.jsonDecode(strings.text) as Hashtable ?? new Hashtable() : new Hashtable();
    }
}
