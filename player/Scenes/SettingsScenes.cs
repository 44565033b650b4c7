// The settings menu's scene (the flow's INFO view): the language section, the sound and ad toggles, Reset, EULA, the store, close and the internal device's line.
using Landano.Localization;
using TelraTia.BelnoTra;
using TelraTia.Settings.Languages;
using TelraTia.Settings.Views;
using TelraTia.Settings.Views.Sections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
    /// <summary>
    /// The toggle prefab is registered first because Info looks it up through Resources.Load on
    /// LANGUAGE_TOGGLE when it builds.
    /// </summary>
    static partial void RegisterSettingsScenes()
    {
        Resources.RegisterPrefab(SettingsBuild.LANGUAGE_TOGGLE, SettingsBuild.LanguageToggle);
        SceneManager.RegisterScene("Info", SettingsBuild.Info);
    }
}

static class SettingsBuild
{
    /// <summary>
    /// One constant serves both the registration and the load in Info, so the two paths stay the
    /// same.
    /// </summary>
    public const string LANGUAGE_TOGGLE = "Prefabs/Settings/LanguageToggle";

    /// <summary>
    /// Builds the hierarchy and returns nothing: language at y 300, four toggles in a row at y 100
    /// from x -300 to 300, Reset, EULA and the store at y -200, Close at (850, 450) and the
    /// internal device line at y -400.
    /// </summary>
    public static void Info()
    {
        GameObject root = Go("Info");
        GameObject language = Go("Language", root, 0f, 300f);
        Add<LanguageSection>(language, "m_ToggleGroup", Add<BUIToggleGroup>(language), "m_TogglePrefab", Resources.Load<LanguageToggleButton>(LANGUAGE_TOGGLE));
        Add<SettingsView>(root, "m_MusicToggle", Add<Toggle>(Go("Music", root, -300f, 100f)), "m_SoundEffectsToggle", Add<Toggle>(Go("SoundEffects", root, -100f, 100f)),
            "m_VoiceoversToggle", Add<Toggle>(Go("Voiceovers", root, 100f, 100f)), "m_AdvertisementsToggle", Add<Toggle>(Go("Ads", root, 300f, 100f)),
            "m_ResetButton", Button<UIButton>("Reset", root, -300f, -200f));
        Button<EULAButton>("EULA", root, -100f, -200f);
        // The store and close buttons are the same ActionUIButton type and differ only in the
        // action key string they carry.
        Button<ActionUIButton>("StoreButton", root, 100f, -200f, "m_ActionKey", "GO_TO_STORE");
        Button<ActionUIButton>("Close", root, 850f, 450f, "m_ActionKey", "CLOSE");
        GameObject internalDevice = Go("InternalDevice", root, 0f, -400f);
        Add<InternalDeviceText>(internalDevice, "m_Text", Add<BUIText>(internalDevice));
    }

    // A language's toggle: its label shows the language's name.
    public static GameObject LanguageToggle()
    {
        GameObject go = Go("LanguageToggle");
        Add<LanguageToggleButton>(go, "m_Label", Add<BUIText>(Go("Label", go)));
        return go;
    }
}
