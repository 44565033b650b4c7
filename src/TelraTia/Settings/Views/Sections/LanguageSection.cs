using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections.Generic;

using TelraTia.BelnoTra;
using TelraTia.Settings.Configurations;
using TelraTia.Settings.Languages;

using Landano.Localization;

using SystemLanguage = Landano.Localization.SystemLanguage;

namespace TelraTia.Settings.Views.Sections
{
    /// <summary>
    /// (Settings) LanguageSection.
    /// </summary>

    public class LanguageSection : SettingsSection
	{
        /// <summary>
        /// Fallback language.
        /// </summary>
        private const SystemLanguage FALLBACK_LANGUAGE = SystemLanguage.English;

        /// <summary>
        /// The debug tag.
        /// </summary>
        private const string DEBUG_TAG = "NorneFen";

        /// <summary>
        /// The name of the language group.
        /// </summary>
        private const string LANGUAGE_GROUP_NAME = "Language";

        /// <summary>
        /// Value returned from Android for Traditional Chinese.
        /// (Unable to set this value from within the app.)
        /// </summary>
        private const string ANDROID_CHINESE_TRADITIONAL_LOCALE = "ZH_HANT";

        /// <summary>
		/// The toggle group.
		/// </summary>
        [Header("Language Section")]
        [SerializeField]
		private BUIToggleGroup m_ToggleGroup = null;

		/// <summary>
		/// The toggle prefab.
		/// </summary>
		[SerializeField]
		private LanguageToggleButton m_TogglePrefab = null;

        /// <summary>
        /// The supported languages.
        /// </summary>
        [SerializeField]
        private List<string> m_SupportedLanguages = new List<string>()
        {
            "EN-US",
            "FR-CA"
        };

        /// <summary>
        /// List of buttons.
        /// </summary>
        private IList<LanguageToggleButton> m_Buttons = new List<LanguageToggleButton>();

        /// <summary>
        /// Called when this instance is enabled.
        /// </summary>
        protected override void OnEnable ()
		{
            // Buttons are rebuilt on every enable so the marked language matches the current one.
            Initialize();

            base.OnEnable ();
		}

        /// <summary>
        /// Initialize the specified config.
        /// </summary>
        /// <param name="config">Config.</param>
        protected override void Initialize (SettingsConfiguration config)
        {
            base.Initialize(config);

            if (config != null)
            {
                // A non-null config replaces the inspector list entirely. A null config keeps the
                // serialized defaults.
                m_SupportedLanguages.Clear();
                m_SupportedLanguages.AddRange(config.Languages);
            }

            Initialize();
        }

        /// <summary>
        /// Registers the delegates.
        /// </summary>
        protected override void RegisterDelegates ()
        {
            base.RegisterDelegates ();

			if (m_ToggleGroup != null)
			{
				m_ToggleGroup.ActiveToggleChanged += OnActiveToggleChanged;
			}
        }

        /// <summary>
        /// Unregisters the delegates.
        /// </summary>
        protected override void UnregisterDelegates ()
        {
            base.UnregisterDelegates ();

			if (m_ToggleGroup != null)
			{
				m_ToggleGroup.ActiveToggleChanged -= OnActiveToggleChanged;
			}
        }

        /// <summary>
        /// Gets the language occurances.
        /// </summary>
        /// <returns>The language occurances.</returns>
        /// <param name="cultureNames">Culture names.</param>
        public static IDictionary<string, int> GetLanguageOccurances (IList<string> cultureNames)
        {
            IDictionary<string, int> languageOccurances = new Dictionary<string, int>();

            // Null or empty names are skipped. A language code shared by two entries ends with a
            // count of 2, and that count drives the region suffix in CreateButtons.
            for ( int index = 0; index < cultureNames.Count; ++index )
            {
                string cultureName = cultureNames[index];

                if (!string.IsNullOrEmpty(cultureName))
                {
                    string languageCode = LanguageData.GetLanguageCode(cultureName);

                    if (languageOccurances.ContainsKey(languageCode))
                    {
                        languageOccurances[languageCode]++;
                    }
                    else
                    {
                        languageOccurances[languageCode] = 1;
                    }
                }
            }

            return languageOccurances;
        }

        /// <summary>
        /// Sets the active button.
        /// </summary>
        /// <returns><c>true</c>, if active button was set, <c>false</c> otherwise.</returns>
        /// <param name="buttons">Buttons.</param>
        /// <param name="language">Language.</param>
        /// <param name="regionCode">Region code.</param>
        private static bool SetActiveButton(IList<LanguageToggleButton> buttons, SystemLanguage language, string regionCode = null)
        {
            bool activeButtonFound = false;

            if (buttons != null)
            {
                // go to set button
                for (int index = 0; index < buttons.Count; ++index)
                {
                    LanguageToggleButton button = buttons[index];

                    if (button != null)
                    {
                        LanguageData data = button.Data;

                        if (data != null)
                        {
                            // Every button is set on or off on each call, not just the match. A
                            // null regionCode compares language only, so several buttons can
                            // match.
                            bool isActiveButton = data.Language == language;

                            if (regionCode != null)
                            {
                                isActiveButton &= data.RegionCode == regionCode;
                            }

                            button.isOn = isActiveButton;

                            // Returns true if at least one button was turned on.
                            activeButtonFound |= isActiveButton;
                        }
                    }
                }
            }

            return activeButtonFound;
        }

        /// <summary>
        /// Sets the language.
        /// </summary>
        /// <param name="data">Data.</param>
        private static void SetLanguage(LanguageData data)
        {
            if (data != null)
            {
                // The locale is the lower-cased language code, "_", then the region code. For
                // example, code "FR" and region "CA" give "fr_CA".
                LocalizationManager.Instance.ChangeLanguageTo(data.Language, LocalizationManager.Instance.GetLanguageCodeFromSystemLanguage(data.Language, string.Empty).ToLower ()+ "_" + data.RegionCode);
            }
        }

        /// <summary>
        /// Clears the buttons.
        /// </summary>
        private void ClearButtons ()
        {
            for (int index = 0; index < m_Buttons.Count; ++index)
            {
                LanguageToggleButton button = m_Buttons[index];

                if (button != null)
                {
                    // The toggle is removed from the group before destruction, so the group keeps
                    // no destroyed toggle.
                    m_ToggleGroup.RemoveToggle(button);

                    Destroy (button.gameObject);
                }
            }

            m_Buttons.Clear ();
        }

        /// <summary>
        /// Creates the button.
        /// </summary>
        /// <returns>The button.</returns>
        /// <param name="data">Data.</param>
        private LanguageToggleButton CreateButton (LanguageData data)
        {
            LanguageToggleButton button = Instantiate(m_TogglePrefab) as LanguageToggleButton;

            if (button != null)
            {
                button.transform.SetParent(m_ToggleGroup.transform, false);
                // The toggle is assigned to the group and also registered through AddToggle.
                button.group = m_ToggleGroup;
                button.name = data.DisplayName;
                button.Data = data;

                if (m_ToggleGroup != null)
                {
                    m_ToggleGroup.AddToggle(button);
                }
            }

            return button;
        }

        /// <summary>
        /// Creates the buttons.
        /// </summary>
        private void CreateButtons ()
        {
            IList<string> cultureNames = m_SupportedLanguages;
            // Occurrences are counted over the whole list first, so every duplicate, including the
            // first, gets its region suffix.
            IDictionary<string, int> languageOccurances = GetLanguageOccurances(cultureNames);

            // go create buttons
            for (int index = 0; index < cultureNames.Count; ++index)
            {
                string cultureName = cultureNames[index];
                SystemLanguage language = LanguageData.GetSystemLanguage(cultureName);
                string languageCode = LanguageData.GetLanguageCode(cultureName);
                string languageName = LanguageData.GetLanguageName(cultureName);
                string regionCode = LanguageData.GetRegionCode(cultureName);

                // deal with scenario with duplicate names, append regioncode
                if (languageOccurances != null && languageOccurances.ContainsKey(languageCode) && languageOccurances [languageCode] > 1 && !string.IsNullOrEmpty(regionCode))
                {
                    // For example, "Français" with region "CA" becomes "Français (CA)". A
                    // duplicate with an empty region keeps the bare name.
                    languageName = string.Format("{0} ({1})", languageName, regionCode);
                }

                // create data object
                LanguageData data = new LanguageData()
                {
                    RegionCode = regionCode,
                    DisplayName = languageName,
                    Language = language
                };

                LocalizationManager.eSpecialLanguageCode specialLanguageCode = LocalizationManager.eSpecialLanguageCode.NONE;

                // Enum.GetValues yields values in ascending numeric order. The first name found as
                // a case-sensitive substring wins, so a short name contained in a longer one can
                // take precedence.
                foreach (LocalizationManager.eSpecialLanguageCode code in Enum.GetValues(typeof(LocalizationManager.eSpecialLanguageCode)))
                {
                    if (cultureName.Contains(code.ToString()))
                    {
                        specialLanguageCode = code;
                        break;
                    }
                }

                data.SpecialLanguageCode = specialLanguageCode;

                // create
                LanguageToggleButton button = CreateButton(data);
                
                // track
                m_Buttons.Add(button);
            }
        }

        private void Initialize()
        {
            // Order matters. Old buttons go first, and marking the active one needs the new
            // buttons in place.
            ClearButtons();
            CreateButtons();
            SetActiveButton();
        }

		/// <summary>
		/// Raises the active toggle changed event.
		/// </summary>
		/// <param name="toggle">Toggle.</param>
		private void OnActiveToggleChanged(Toggle toggle)
		{
			// Toggles that are not LanguageToggleButton are ignored.
			LanguageToggleButton button = toggle as LanguageToggleButton;

			if (button != null)
			{
				SetLanguage (button.Data);
			}
        }

        /// <summary>
        /// Sets the active button.
        /// </summary>
        private void SetActiveButton ()
        {
            // Without a LocalizationManager instance, no button is marked.
            if (LocalizationManager.IsInstanceNull == false)
            {
                // detect match
                SystemLanguage language = LocalizationManager.Instance.CurrentSystemLanguage;

                // Any Chinese locale other than ANDROID_CHINESE_TRADITIONAL_LOCALE is treated as
                // simplified.
                if (language == SystemLanguage.Chinese)
                {
                    // iOS and Android return different results for traditional chinese
                    string locale = LocalizationManager.Instance.Language;

                    // handle Android result
                    if (locale == ANDROID_CHINESE_TRADITIONAL_LOCALE) {
                        language = SystemLanguage.ChineseTraditional;
                    } else {
                        language = SystemLanguage.ChineseSimplified;
                    }
                }

                //There's only a separate SystemLanguage entry for traditional Chinese in Landano.Localization
                //We need to make sure when a user chooses "Chinese Simple" that we also
                //check our special language codes first before we check for and fallback on SystemLanguage.Chinese
                if (language == SystemLanguage.ChineseSimplified) {
                    if (LocalizationManager.Instance.Language.Equals(LocalizationManager.eSpecialLanguageCode.ZH.ToString())) {
                        // This lets buttons whose culture maps to plain Chinese match.
                        language = SystemLanguage.Chinese;
                    }
                }

                // attempt to find a match including region
                if (!SetActiveButton(m_Buttons, language, LanguageData.GetRegionCode(LocalizationManager.Instance.CustomLocale)))
                {
                    // attempt to find generic match
                    if (!SetActiveButton(m_Buttons, language, null))
                    {
                        // default
                        SetActiveButton(m_Buttons, FALLBACK_LANGUAGE);
                    }
                }
            }
        }
    }
}
