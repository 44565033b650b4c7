using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using TelraTia.Settings.Configurations;

namespace TelraTia.Settings.Views
{
    /// <summary>
    /// The settings menu (the flow's INFO view). Its toggles show and set the user preferences, and
    /// Reset asks the game's reset handler; its sections and its other buttons act on their own.
    /// </summary>
    public class SettingsView : View
    {
        [Header("Settings View")]
        [SerializeField]
        private Toggle m_MusicToggle = null;

        [SerializeField]
        private Toggle m_SoundEffectsToggle = null;

        [SerializeField]
        private Toggle m_VoiceoversToggle = null;

        [SerializeField]
        private Toggle m_AdvertisementsToggle = null;

        [SerializeField]
        private UIButton m_ResetButton = null;

        public override void OnViewLoaded(Dictionary<string, object> parameters)
        {
            base.OnViewLoaded(parameters);

            // The saved choices are shown before the listeners are added, so showing them saves nothing.
            m_MusicToggle.isOn = UserPreferences.MusicEnabled;
            m_SoundEffectsToggle.isOn = UserPreferences.SoundEffectsEnabled;
            m_VoiceoversToggle.isOn = UserPreferences.VoiceoversEnabled;
            m_AdvertisementsToggle.isOn = UserPreferences.AdvertisementsEnabled;

            m_MusicToggle.onValueChanged.AddListener(isOn => UserPreferences.MusicEnabled = isOn);
            m_SoundEffectsToggle.onValueChanged.AddListener(isOn => UserPreferences.SoundEffectsEnabled = isOn);
            m_VoiceoversToggle.onValueChanged.AddListener(isOn => UserPreferences.VoiceoversEnabled = isOn);
            m_AdvertisementsToggle.onValueChanged.AddListener(isOn => UserPreferences.AdvertisementsEnabled = isOn);
            m_ResetButton.ButtonFiredResponse += SettingsConfiguration.ResetHandler.ShowConfirmationPrompt;
        }
    }
}
