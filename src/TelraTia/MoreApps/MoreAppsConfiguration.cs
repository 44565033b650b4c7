/*
 * Reads the More Apps feature settings from a JSON-backed dynamic configuration. LoadFromJsonFile,
 * an override of the base class, copies each entry into a private field, pairing every name in
 * Keys with its fallback in Defaults or in the LOCATIONS table. Callers then read the values
 * through read-only properties, which hold their C# defaults until the first load.
 */
using System.Collections;

using TelraTia.Configurations;
using TelraTia.MoreApps;
using TelraTia.Extensions;
using TelraTia.JsonUtilities;
using TelraTia.Telemetry;

namespace TelraTia.MoreApps
{
    public class MoreAppsConfiguration : SwrveDynamicConfiguration
    {
        /// <summary>
        /// Fallback values: the button age gate is off and the content age gate is on by default,
        /// StandardImageResolution falls back to 128 and FetchFromServerInHours to 24.
        /// </summary>
        private static class Defaults
        {
            public const bool USE_BUTTON_AGE_GATE = false;
            public const bool USE_CONTENT_AGE_GATE = true;
            public const bool WEB_VIEW_CACHING = true;
            public const bool ENABLE_STORE_PREVIEW = true;

            public const int STANDARD_IMAGE_RESOLUTION = 128;
            public const int FETCH_FROM_SERVER_IN_HOURS = 24;

            /// <summary>
            /// Only the default language "EN" is present, mapped to an empty URL string.
            /// </summary>
            public static Hashtable CONTENT_URL = new Hashtable
            {
                {
                    DEFAULT_CONTENT_URL_LANGUAGE, string.Empty
                }
            };
            public static Hashtable LOCATIONS = new Hashtable()
            {
                {
                    LOCATION_MAIN_MENU, null
                },
                {
                    LOCATION_INGAME, null
                }
            };
        }
        /// <summary>
        /// JSON key names read by LoadFromJsonFile, one for each Defaults entry and sharing its
        /// constant name.
        /// </summary>
        private static class Keys
        {
            public const string USE_BUTTON_AGE_GATE = "UseButtonAgeGate";
            public const string USE_CONTENT_AGE_GATE = "UseContentAgeGate";
            public const string WEB_VIEW_CACHING = "WebViewCaching";
            public const string ENABLE_STORE_PREVIEW = "EnableStorePreview";

            public const string STANDARD_IMAGE_RESOLUTION = "StandardImageResolution";
            public const string FETCH_FROM_SERVER_IN_HOURS = "FetchFromServerInHours";

            public const string CONTENT_URL = "ContentUrl";
            public const string LOCATIONS = "Locations";
        }

        private const string DEFAULT_CONTENT_URL_LANGUAGE = "EN";
        private const string CONFIG_FILENAME = "MoreApps";

        private const string LOCATION_MAIN_MENU = "MainMenu";
        private const string LOCATION_INGAME = "InGame";
        /// <summary>
        /// Fallback for the Locations key, giving both MainMenu and InGame a LocationEntry.Empty
        /// value.
        /// </summary>
        private static Hashtable LOCATIONS = new Hashtable
                {

                    {
                        LOCATION_MAIN_MENU, MoreAppsConfig.LocationEntry.Empty
                    },
                    {
                        LOCATION_INGAME, MoreAppsConfig.LocationEntry.Empty
                    }
                };

        private bool m_UseContentAgeGate;
        private bool m_UseButtonAgeGate;
        private bool m_WebViewCaching;
        private bool m_EnableStorePreview;

        private int m_StandardImageResolution;
        private int m_FetchFromServerInHours;

        /// <summary>
        /// Decoded JSON tables, by default keyed by language code and by location name.
        /// </summary>
        private Hashtable m_ContentUrl;
        private Hashtable m_Locations;

        #region Public Properties
        public bool UseContentAgeGate
        {
            get { return m_UseContentAgeGate; }
        }
        public bool UseButtonAgeGate
        {
            get { return m_UseButtonAgeGate; }
        }
        public bool WebViewCaching
        {
            get { return m_WebViewCaching; }
        }
        public bool EnableStorePreview
        {
            get { return m_EnableStorePreview; }
        }

        public int StandardImageResolution
        {
            get { return m_StandardImageResolution; }
        }
        public int FetchFromServerInHours
        {
            get { return m_FetchFromServerInHours; }
        }

        public Hashtable ContentUrl
        {
            get { return m_ContentUrl; }
        }
        public Hashtable Locations
        {
            get { return m_Locations; }
        }
        #endregion

        /// <summary>
        /// Identifies this configuration to its base class by the name "MoreApps".
        /// </summary>
        protected override string Key
        {
            get { return CONFIG_FILENAME; }
        }

        /// <summary>
        /// When the file is null or holds no values, every field takes its default.
        /// </summary>
        protected override void LoadFromJsonFile(JSONFile jsonFile)
        {
            // A null file or null Values table is swapped for an empty Hashtable, so no lookup
            // below dereferences null and each one yields its fallback.
            Hashtable savedConfig = (jsonFile != null && jsonFile.Values != null) ? jsonFile.Values : new Hashtable();
            m_UseButtonAgeGate = savedConfig.GetValue(Keys.USE_BUTTON_AGE_GATE, Defaults.USE_BUTTON_AGE_GATE);
            m_UseContentAgeGate = savedConfig.GetValue(Keys.USE_CONTENT_AGE_GATE, Defaults.USE_CONTENT_AGE_GATE);
            m_WebViewCaching = savedConfig.GetValue(Keys.WEB_VIEW_CACHING, Defaults.WEB_VIEW_CACHING);
            m_EnableStorePreview = savedConfig.GetValue(Keys.ENABLE_STORE_PREVIEW, Defaults.ENABLE_STORE_PREVIEW);

            m_StandardImageResolution = savedConfig.GetValue(Keys.STANDARD_IMAGE_RESOLUTION, Defaults.STANDARD_IMAGE_RESOLUTION);
            m_FetchFromServerInHours = savedConfig.GetValue(Keys.FETCH_FROM_SERVER_IN_HOURS, Defaults.FETCH_FROM_SERVER_IN_HOURS);

            m_ContentUrl = savedConfig.GetValue(Keys.CONTENT_URL, Defaults.CONTENT_URL);
            // Uses the outer LOCATIONS table as the fallback, so an absent key yields
            // LocationEntry.Empty entries for both locations.
            m_Locations = savedConfig.GetValue(Keys.LOCATIONS, LOCATIONS);
        }
    }
}
