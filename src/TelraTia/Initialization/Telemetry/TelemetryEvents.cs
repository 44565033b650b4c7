namespace TelraTia.Initialization.Telemetry
{
    /// <summary>
    /// Handles the triggering of telemetry events once Swrve services have been initialized.
    /// </summary>
    public static class TelemetryEvents
    {
        /// <summary>
        /// Events fire immediately when Swrve is already initialized; otherwise they wait for
        /// Swrve's ResourcesUpdatedCallback.
        /// </summary>
        public static void Launch()
        {
            if (IsSwrveInitialized())
            {
                TriggerTelemetryEvents();
            }
            else
            {
                RegisterSwrveInitializationCallback(TriggerTelemetryEvents);
            }
        }

        /// <summary>
        /// Returns true if SwrveComponent exists and is Initialized
        /// </summary>
        private static bool IsSwrveInitialized()
        {
            // Reports false when no SwrveComponent exists, and Instance is read only after
            // IsInstanceNull has been checked.
            bool isSwrveInitialized = false;
            if(!SwrveComponent.IsInstanceNull)
            {
                isSwrveInitialized = SwrveComponent.Instance.IsInitialized;
            }
            return isSwrveInitialized;
        }

        /// <summary>
        /// Returns true if the IAPTimerFirstServe has been recorded
        /// </summary>
        private static bool IsIapTimerRecorded()
        {
            bool iapTimerRecorded = false;
            // False is the fallback passed to Load, so a missing key reads as not recorded.
            iapTimerRecorded = SaveManager.Instance.Load("IAPTimerRecorded", iapTimerRecorded);
            return iapTimerRecorded;
        }

        /// <summary>
        /// Returns the systems language, if localization manager does not exist, will return SystemLanguage.Unknown
        /// </summary>
        private static Landano.Localization.SystemLanguage GetSystemLanguage()
        {
            // Unknown is kept when no LocalizationManager exists.
            Landano.Localization.SystemLanguage systemLanguageToReturn = Landano.Localization.SystemLanguage.Unknown;
            if(!LocalizationManager.IsInstanceNull)
            {
                systemLanguageToReturn = LocalizationManager.Instance.CurrentSystemLanguage;
            }
            return systemLanguageToReturn;
        }

        /// <summary>
        /// Returns true if the music auddio is enabled, false if audio is disabled
        /// </summary>
        private static bool IsMusicAudioEnabled()
        {
            bool isMusicEnabled = false;
            isMusicEnabled = TelraTia.Settings.Configurations.UserPreferences.MusicEnabled;
            return isMusicEnabled;
        }

        /// <summary>
        /// Returns true if the user has ANY purchased product, returns false other wise
        /// </summary>
        private static bool IsPaidUser()
        {
            bool isPaidUser = false;
            isPaidUser = TelraTia.UnityIAP.StoreUtility.IsAnyProductPurchased();
            return isPaidUser;
        }

        /// <summary>
        /// Returns true if the sound effect auddio is enabled, false if audio is disabled
        /// </summary>
        private static bool IsSoundEffectAudioEnabled()
        {
            bool isSoundFxEnabled = false;
            isSoundFxEnabled = TelraTia.Settings.Configurations.UserPreferences.SoundEffectsEnabled;
            return isSoundFxEnabled;
        }

        /// <summary>
        /// Returns true if the voiceover auddio is enabled, false if audio is disabled
        /// </summary>
        private static bool IsVoiceoverAudioEnabled()
        {
            bool isVoiceoverEnabled = false;
            isVoiceoverEnabled = TelraTia.Settings.Configurations.UserPreferences.VoiceoversEnabled;
            return isVoiceoverEnabled;
        }

        /// <summary>
        /// Triggers a telemetry event to log to Swrve
        /// </summary>
        private static void LogTelemetryEvent(string eventName, System.Collections.Generic.Dictionary<string, string> parameters)
        {
            TelraTia.Telemetry.LandanoTelemetry.LogEvent(eventName, parameters, false);
        }
        
        /// <summary>
        /// Attaches a callback to trigger telemetry events once Swrve has been Initialized
        /// </summary>
        private static void RegisterSwrveInitializationCallback(System.Action callback)
        {
            SwrveComponent.ResourcesUpdatedCallback += callback;
        }

        /// <summary>
        /// Triggers a swrve timed event
        /// </summary>
        private static void StartTimedEvent(string eventName)
        {
            // Timed events are started with no parameters attached.
            TelraTia.Telemetry.LandanoTelemetry.StartTimedEvent(eventName, null, false);
        }
        
        /// <summary>
        /// Triggers all telemetry events
        /// </summary>
        private static void TriggerTelemetryEvents()
        {
            // The IAP first-served timer starts only while the saved flag is false.
            if (!IsIapTimerRecorded())
            {
                StartTimedEvent("Timer.IAPFirstServed");
            }

            StartTimedEvent("Timer.AppLaunchToHome");

            // One dictionary is reused for every event, and "result" is overwritten before each
            // log, so each call sends a single entry.
            System.Collections.Generic.Dictionary<string, string> sessionUserTypeParams = new System.Collections.Generic.Dictionary<string, string>();
            // Any purchased product at all counts as paid.
            sessionUserTypeParams["result"] = IsPaidUser() ? "PAID" : "FREE";
            LogTelemetryEvent("Session_User_Type", sessionUserTypeParams);

            Landano.Localization.SystemLanguage systemLanguage = GetSystemLanguage();
            // The result is the enum member name, for example "Unknown".
            sessionUserTypeParams["result"] = systemLanguage.ToString();
            LogTelemetryEvent("Settings.Settings_Language", sessionUserTypeParams);

            // Setting flags are reported as "On" or "Off", not as true or false.
            sessionUserTypeParams["result"] = IsMusicAudioEnabled() ? "On" : "Off";
            LogTelemetryEvent("Settings.Settings_Music", sessionUserTypeParams);

            sessionUserTypeParams["result"] = IsSoundEffectAudioEnabled() ? "On" : "Off";
            LogTelemetryEvent("Settings.Settings_SoundEffects", sessionUserTypeParams);

            sessionUserTypeParams["result"] = IsVoiceoverAudioEnabled() ? "On" : "Off";
            LogTelemetryEvent("Settings.Settings_VoiceOvers", sessionUserTypeParams);
        }
    }
}
