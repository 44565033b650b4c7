/*
 * Holds the cross-promo settings read from the dynamic configuration named "CrossPromo" and
 * exposes them through read-only properties. Each field starts at its value in Defaults.
 * LoadFromJsonFile overwrites the fields from the JSON values, passing the Keys names with the
 * matching Defaults constant as the fallback. It then turns the raw AppDetails hashtables into
 * CrossPromoAppData objects and merges Locations into a dictionary, keeping each location's
 * counters across reloads. The locations dictionary is static, so every instance reads and mutates
 * the same one.
 */
using TelraTia.Configurations;
using TelraTia.Extensions;
using TelraTia.JsonUtilities;
using System.Collections;
using System.Collections.Generic;


namespace Landano.CrossPromo
{
    public class CrossPromoConfiguration : SwrveDynamicConfiguration
    {
        /// <summary>
        /// Fallback values. They serve both as field initialisers and as the second argument to
        /// each GetValue call in LoadFromJsonFile, so a field holds the same value before a load
        /// and after a load that omits its key.
        /// </summary>
        private static class Defaults
        {
            public const bool ENABLED = true;
            public const bool SKIP_LANDING_PAGE = false;
            public const string CROSS_PROMO_SCENE_MUSIC = "";
            public const bool SHOW_AGE_GATE = true;
            public const bool SHOW_AGE_GATE_IMAGE = true;
            public const float AGE_GATE_MESSAGE_DISPLAY_DELAY = 1.0f;
            public const float AUTO_OPEN_TIME = 15.0f;
            public const int STANDARD_IMAGE_RESOLUTION = 128;
            public const float CROSS_PROMO_SCENE_FADE_IN_TIME = 1.0f;
            public const string APP_CAMPAIGN_TOKEN = "";
            public const string PROVIDER_TOKEN = "";

            /// <summary>
            /// Roughly 4/3 as a float.
            /// </summary>
            public const float TRAY_TARGET_ASPECT_RATIO = 1.333333f;
            public const float TRAY_SCALER = 1.0f;

            public const string AD_TEXT_LOCALIZATION_KEY = "";
            public const string AD_TEXT = "AD";

            public const eAdTextPosition AD_TEXT_POSITION = eAdTextPosition.LEFT;

            public const bool HIDE_TRAY_IF_NO_CONTENT = false;

            public const bool SIMULTANEOUS_DOWNLOADING = false;

            public const float TRAY_POP_UP_TIME =  0.3f;

            public const bool DISABLE_APP_BUTTON_UNTIL_LOADED = false;

            /// <summary>
            /// Static and shared: m_Locations refers to this instance rather than a copy, so
            /// entries added during any load persist here for the life of the process.
            /// </summary>
            public static Dictionary<string, CrossPromoLocation> LOCATIONS = new Dictionary<string, CrossPromoLocation>();

            /// <summary>
            /// The single entry holds a null value. The conversion loop skips null values, so this
            /// default yields an empty AppDetails table after a load.
            /// </summary>
            public static Hashtable APP_DETAILS = new Hashtable()
            {
                { "Default", null}
            };
        }


        /// <summary>
        /// JSON member names looked up in the loaded values. Each constant pairs with the Defaults
        /// constant of the same name.
        /// </summary>
        private static class Keys
        {

            public const string ENABLED = "Enabled";
            public const string SKIP_LANDING_PAGE = "SkipLandingPage";
            public const string CROSS_PROMO_SCENE_MUSIC = "CrossPromoSceneMusic";
            public const string SHOW_AGE_GATE = "ShowAgeGate";
            public const string SHOW_AGE_GATE_IMAGE = "ShowAgeGateImage";
            public const string AGE_GATE_MESSAGE_DISPLAY_DELAY = "AgeGateMessageDisplayDelay";
            public const string AUTO_OPEN_TIME = "AutoOpenTime";
            public const string STANDARD_IMAGE_RESOLUTION = "StandardImageResolution";
            public const string CROSS_PROMO_SCENE_FADE_IN_TIME = "CrossPromoSceneFadeInTime";
            public const string APP_CAMPAIGN_TOKEN = "AppCampaignToken";
            public const string PROVIDER_TOKEN = "ProviderToken";

            public const string TRAY_TARGET_ASPECT_RATIO = "TrayTargetAspectRatio";
            public const string TRAY_SCALER = "TrayScaler";

            public const string AD_TEXT_LOCALIZATION_KEY = "AdTextLocalizationKey";
            public const string AD_TEXT = "AdText";

            public const string AD_TEXT_POSITION = "AdTextPosition";

            public const string HIDE_TRAY_IF_NO_CONTENT = "HideTrayIfNoContent";
            public const string SIMULTANEOUS_DOWNLOADING = "SimultaneousDownloading";

            public const string TRAY_POP_UP_TIME = "TrayPopUpTime";

            public const string DISABLE_APP_BUTTON_UNTIL_LOADED = "DisableAppButtonUntilLoaded";

            public const string LOCATIONS = "Locations";
            public const string APP_DETAILS = "AppDetails";
        }

        public enum eAdTextPosition
        {
            LEFT,
            RIGHT
        }
        
        /// <summary>
        /// Returned by Key as this configuration's identifier for the base class.
        /// </summary>
        private const string CONFIG_FILENAME = "CrossPromo";

        private bool m_Enabled = Defaults.ENABLED;
        private bool m_SkipLandingPage;
        private string m_CrossPromoSceneMusic = Defaults.CROSS_PROMO_SCENE_MUSIC;
        private bool m_ShowAgeGate = Defaults.SHOW_AGE_GATE;
        private bool m_ShowAgeGateImage = Defaults.SHOW_AGE_GATE_IMAGE;
        private float m_AgeGateMessageDisplayDelay = Defaults.AGE_GATE_MESSAGE_DISPLAY_DELAY;
        private float m_AutoOpenTime = Defaults.AUTO_OPEN_TIME;
        private int m_StandardImageResolution = Defaults.STANDARD_IMAGE_RESOLUTION;
        private float m_CrossPromoSceneFadeInTime = Defaults.CROSS_PROMO_SCENE_FADE_IN_TIME;
        private string m_AppCampaignToken = Defaults.APP_CAMPAIGN_TOKEN;
        private string m_ProviderToken = Defaults.PROVIDER_TOKEN;

        private float m_TrayTargetAspectRatio = Defaults.TRAY_TARGET_ASPECT_RATIO;
        private float m_TrayScaler = Defaults.TRAY_SCALER;

        private string m_AdTextLocalizationKey = Defaults.AD_TEXT_LOCALIZATION_KEY;
        private string m_AdText = Defaults.AD_TEXT;
        private eAdTextPosition m_AdTextPosition = Defaults.AD_TEXT_POSITION;

        /// <summary>
        /// Until a load runs, this is the raw Defaults table, so the indexer returns null for
        /// "Default". After a load it holds CrossPromoAppData values instead of hashtables.
        /// </summary>
        private Hashtable m_AppDetails = Defaults.APP_DETAILS;
        private Dictionary<string, CrossPromoLocation> m_Locations = Defaults.LOCATIONS;

        private bool m_HideTrayIfNoContent = Defaults.HIDE_TRAY_IF_NO_CONTENT;

        private bool m_SimultaneousDownloading = Defaults.SIMULTANEOUS_DOWNLOADING;

        private float m_TrayPopUpTime = Defaults.TRAY_POP_UP_TIME;

        private bool m_DisableAppButtonUntilLoaded = Defaults.DISABLE_APP_BUTTON_UNTIL_LOADED;

        public CrossPromoConfiguration()
        {
        }



        public bool Enabled { get { return m_Enabled; } }

        public bool SkipLandingPage { get { return m_SkipLandingPage; } }

        public string CrossPromoSceneMusic { get { return m_CrossPromoSceneMusic; } }

        public bool ShowAgeGate { get { return m_ShowAgeGate; } }

        public bool ShowAgeGateImage { get { return m_ShowAgeGateImage; } }

        public float AgeGateMessageDisplayDelay { get { return m_AgeGateMessageDisplayDelay; } }

        public float AutoOpenTime { get { return m_AutoOpenTime; } }

        public int StandardImageResolution { get { return m_StandardImageResolution; } }

        public float CrossPromoSceneFadeInTime { get { return m_CrossPromoSceneFadeInTime; } }

        public string AppCampaignToken { get { return m_AppCampaignToken; } }

        public string ProviderToken { get { return m_ProviderToken; } }

        public float TrayTargetAspectRatio { get { return m_TrayTargetAspectRatio; } }

        public float TrayScaler { get { return m_TrayScaler; } }

        public string AdTextLocalizationKey { get { return m_AdTextLocalizationKey; } }

        public string AdText { get { return m_AdText; } }

        public eAdTextPosition AdTextPosition { get { return m_AdTextPosition; } }

        public bool HideTrayIfNoContent { get { return m_HideTrayIfNoContent; } }

        public bool SimultaneousDownloading { get { return m_SimultaneousDownloading; } }

        public float TrayPopUpTime { get { return m_TrayPopUpTime; } }

        public bool DisableAppButtonUntilLoaded { get { return m_DisableAppButtonUntilLoaded; } }

        /// <summary>
        /// Hashtable returns null for a missing key, and casting null yields null, so an unknown
        /// app key gives null rather than throwing. Any value that is not CrossPromoAppData would
        /// throw InvalidCastException.
        /// </summary>
        public CrossPromoAppData this[string key] { get { return (CrossPromoAppData)m_AppDetails[key]; } }

        /// <summary>
        /// Exposes the same Hashtable the class holds, so changes made through it are visible to
        /// the indexer.
        /// </summary>
        public Hashtable AppDetails { get { return m_AppDetails; } }

        /// <summary>
        /// Returns the shared static dictionary, not a snapshot.
        /// </summary>
        public Dictionary<string, CrossPromoLocation> Locations { get { return m_Locations; } }

        protected override string Key { get { return CONFIG_FILENAME; } }

        /// <summary>
        /// A null file, or a file with null Values, leaves every field as it was, whether that is
        /// its default or the result of an earlier load.
        /// </summary>
        protected override void LoadFromJsonFile(JSONFile jsonFile)
        {
            if (jsonFile != null)
            {
                Hashtable values = jsonFile.Values;
                if (values != null)
                {
                    // Each field is read independently. A key absent from this file does not keep
                    // the value from an earlier load; it gets the Defaults constant passed here.
                    m_Enabled = values.GetValue(Keys.ENABLED, Defaults.ENABLED);
                    m_SkipLandingPage = values.GetValue(Keys.SKIP_LANDING_PAGE, Defaults.SKIP_LANDING_PAGE);
                    m_CrossPromoSceneMusic = values.GetValue(Keys.CROSS_PROMO_SCENE_MUSIC, Defaults.CROSS_PROMO_SCENE_MUSIC);
                    m_ShowAgeGate = values.GetValue(Keys.SHOW_AGE_GATE, Defaults.SHOW_AGE_GATE);
                    m_ShowAgeGateImage = values.GetValue(Keys.SHOW_AGE_GATE_IMAGE, Defaults.SHOW_AGE_GATE_IMAGE);
                    m_AgeGateMessageDisplayDelay = values.GetValue(Keys.AGE_GATE_MESSAGE_DISPLAY_DELAY, Defaults.AGE_GATE_MESSAGE_DISPLAY_DELAY);
                    m_AutoOpenTime = values.GetValue(Keys.AUTO_OPEN_TIME, Defaults.AUTO_OPEN_TIME);
                    m_StandardImageResolution = values.GetValue(Keys.STANDARD_IMAGE_RESOLUTION, Defaults.STANDARD_IMAGE_RESOLUTION);
                    m_CrossPromoSceneFadeInTime = values.GetValue(Keys.CROSS_PROMO_SCENE_FADE_IN_TIME, Defaults.CROSS_PROMO_SCENE_FADE_IN_TIME);
                    m_AppCampaignToken = values.GetValue(Keys.APP_CAMPAIGN_TOKEN, Defaults.APP_CAMPAIGN_TOKEN);
					m_ProviderToken = values.GetValue(Keys.PROVIDER_TOKEN, Defaults.PROVIDER_TOKEN);

                    m_TrayTargetAspectRatio = values.GetValue(Keys.TRAY_TARGET_ASPECT_RATIO, Defaults.TRAY_TARGET_ASPECT_RATIO);
                    m_TrayScaler=values.GetValue(Keys.TRAY_SCALER, Defaults.TRAY_SCALER);

                    m_AdTextLocalizationKey = values.GetValue(Keys.AD_TEXT_LOCALIZATION_KEY, Defaults.AD_TEXT_LOCALIZATION_KEY);
                    m_AdText = values.GetValue(Keys.AD_TEXT, Defaults.AD_TEXT);
                    m_AdTextPosition = values.GetValue(Keys.AD_TEXT_POSITION, Defaults.AD_TEXT_POSITION);
                    m_HideTrayIfNoContent = values.GetValue(Keys.HIDE_TRAY_IF_NO_CONTENT, Defaults.HIDE_TRAY_IF_NO_CONTENT);
                    m_SimultaneousDownloading = values.GetValue(Keys.SIMULTANEOUS_DOWNLOADING, Defaults.SIMULTANEOUS_DOWNLOADING);

                    m_TrayPopUpTime = values.GetValue(Keys.TRAY_POP_UP_TIME, Defaults.TRAY_POP_UP_TIME);

                    m_DisableAppButtonUntilLoaded = values.GetValue(Keys.DISABLE_APP_BUTTON_UNTIL_LOADED, Defaults.DISABLE_APP_BUTTON_UNTIL_LOADED);

                    // At this point m_AppDetails briefly holds raw JSON data. When the key is
                    // absent, it holds the shared Defaults table, which this step reads but does
                    // not modify.
                    m_AppDetails = values.GetValue(Keys.APP_DETAILS, Defaults.APP_DETAILS);
                    // Builds a fresh table so the converted objects never mix with raw hashtables,
                    // and so the shared Defaults table is never written to.
                    Hashtable tempAppDetails = new Hashtable();
                    // Every key is cast to string and every non-null value to Hashtable. A value
                    // of any other type throws InvalidCastException partway through the load,
                    // after the scalar fields have already been updated.
                    foreach(string s in m_AppDetails.Keys)
                    {
                        Hashtable appHash=(Hashtable)m_AppDetails[s];
                        // Null entries, such as "Default" in the defaults, are dropped rather than
                        // wrapped.
                        if(appHash!=null)
                        {
                            tempAppDetails.Add(s, new CrossPromoAppData(appHash));
                        }
                    }
                    // Replaces the raw table only after conversion finishes, so the indexer's cast
                    // to CrossPromoAppData holds afterwards.
                    m_AppDetails = tempAppDetails;

                    // The literal matches Keys.LOCATIONS. A missing key yields an empty table, so
                    // the loop does nothing and existing locations are kept.
                    Hashtable receivedLocations = values.GetValue("Locations", new Hashtable());
                    foreach (string s in receivedLocations.Keys)
                    {
                        // Counters start at zero for a location that is new to the dictionary.
                        int openCount=0, availableCount=0;
                        Hashtable appHash = (Hashtable)receivedLocations[s];
                        // A null entry leaves any existing location for that name unchanged.
                        if (appHash != null)
                        {
                            // The old location's runtime counters are read before it is replaced.
                            // Example: if "Menu" already has CurrentCountTrayStartedOpen 3, the
                            // new "Menu" object built from fresh JSON also has 3.
                            if (m_Locations.ContainsKey(s))
                            {
                                openCount = m_Locations[s].CurrentCountTrayStartedOpen;
                                availableCount = m_Locations[s].CurrentCountTrayWasAvailable;
                            }
                            // Replaces or adds the entry. Locations missing from this file are
                            // never removed, so the dictionary only grows across loads.
                            m_Locations[s] = new CrossPromoLocation(appHash);
                            // Restores the counters after construction. These assignments
                            // overwrite whatever values the CrossPromoLocation constructor set
                            // from the JSON.
                            m_Locations[s].CurrentCountTrayStartedOpen = openCount;
                            m_Locations[s].CurrentCountTrayWasAvailable = availableCount;
                        }
                    }
                }
            }
        }
    }
}
