/*
 * Reads Amplitude settings from a JSON-backed configuration into read-only properties.
 * LoadFromJsonFile, the override the base configuration calls with a parsed file, copies each
 * scalar setting from the file's values table and passes a constant from Defaults with each
 * lookup. It then fills the whitelist and blacklist from JSON arrays. Last, it builds
 * TrackingOptions by laying the file's entries over the user property ignore list. The getters
 * only expose fields set by the last load, so they return the fields' initial values until a load
 * with a non-empty file has run.
 */
using System.Collections;
using System.Collections.Generic;

using TelraTia.Configurations;
using TelraTia.Extensions;
using TelraTia.JsonUtilities;

using UnityEngine;

namespace Landano.Telemetry.Amplitude
{
    public class AmplitudeConfiguration : SwrveDynamicConfiguration
    {
        /// <summary>
        /// Fallback values handed to each lookup: the flags default to false, both API keys default
        /// to empty strings, and each collection is one static instance.
        /// </summary>
        private static class Defaults
        {
            public const bool ENABLED = false;
            public const bool PURCHASE_TRACKING_ENABLED = false;
            public const bool DEBUG_LOGGING = false;
            public const string API_KEY = "";
            public const string INTERNAL_DEV_API_KEY = "";
            public const bool TRACK_SESSION = false;
            public const bool TELEMETRY_ENABLED = false;

            public static Hashtable TRACKING_OPTIONS
                = new Hashtable();

            public static List<string> TELEMETRY_WHITELIST
                = new List<string>();

            public static List<string> TELEMETRY_BLACKLIST
                = new List<string>();
        }

        /// <summary>
        /// Top-level field names looked up in the JSON file's values table; each pairs with the
        /// same-named constant in Defaults.
        /// </summary>
        private static class Keys
        {
            public const string ENABLED
                = "Enabled";

            public const string PURCHASE_TRACKING_ENABLED
                = "PurchaseTrackingEnabled";

            public const string API_KEY
                = "ApiKey";

            public const string DEBUG_LOGGING
                = "DebugLogging";

            public const string TRACK_SESSION
                = "TrackSession";

            public const string TRACKING_OPTIONS
                = "TrackingOptions";

            public const string TELEMETRY_ENABLED
                = "TelemetryEnabled";

            public const string TELEMETRY_WHITELIST
                = "TelemetryWhitelist";

            public const string TELEMETRY_BLACKLIST
                = "TelemetryBlacklist";

            public const string INTERNAL_DEV_API_KEY
                = "InternalDevApiKey";
        }

        private const string CONFIG_FILENAME
            = "Amplitude";

        private bool m_Enabled;
        private bool m_PurchaseTrackingEnabled;
        private string m_ApiKey;
        private string m_InternalDevApiKey;
        private bool m_DebugLogging;
        private bool m_TrackSessionEvents;
        private bool m_TelemetryEnabled;
        /// <summary>
        /// Maps an option name to its flag; after a load it holds the ignore-list names plus any
        /// names from the file's TrackingOptions object.
        /// </summary>
        private Dictionary<string, bool> m_TrackingOptions;
        private List<string> m_TelemetryWhitelist;
        private List<string> m_TelemetryBlacklist;

        protected override bool IsCacheEnabled
        {
            get { return false; }
        }

        protected override string Key
        {
            get { return CONFIG_FILENAME; }
        }

        public bool Enabled
        {
            get { return m_Enabled; }
        }

        public bool PurchaseTrackingEnabled
        {
            get { return m_PurchaseTrackingEnabled; }
        }

        public bool DebugLogging
        {
            get { return m_DebugLogging; }
        }

        public bool TrackSessionEvents
        {
            get { return m_TrackSessionEvents; }
        }

        public bool TelemetryEnabled
        {
            get { return m_TelemetryEnabled; }
        }

        public Dictionary<string, bool> TrackingOptions
        {
            get { return m_TrackingOptions; }
        }

        public List<string> TelemetryWhitelist
        {
            get { return m_TelemetryWhitelist; }
        }

        public List<string> TelemetryBlacklist
        {
            get { return m_TelemetryBlacklist; }
        }

        public string ApiKey
        {
            get { return m_ApiKey; }
        }

        public string InternalDevApiKey
        {
            get { return m_InternalDevApiKey; }
        }

        protected override void LoadFromJsonFile(JSONFile jsonFile)
        {
            // With a null file or an empty values table nothing is assigned, so every field keeps
            // what it held before; on a first load that is false for the flags and null for the
            // strings and collections.
            if (jsonFile != null && jsonFile.Values.Count > 0)
            {
                Hashtable values = jsonFile.Values;
                if (values != null)
                {
                    m_Enabled = values
                        .GetValue(Keys.ENABLED,
                            Defaults.ENABLED);
                    m_PurchaseTrackingEnabled = values
                        .GetValue(Keys.PURCHASE_TRACKING_ENABLED,
                            Defaults.PURCHASE_TRACKING_ENABLED);
                    m_ApiKey = values
                        .GetValue(Keys.API_KEY,
                            Defaults.API_KEY);
                    m_InternalDevApiKey = values
                        .GetValue(Keys.INTERNAL_DEV_API_KEY,
                            Defaults.INTERNAL_DEV_API_KEY);
                    m_DebugLogging = values
                        .GetValue(Keys.DEBUG_LOGGING,
                            Defaults.DEBUG_LOGGING);
                    m_TrackSessionEvents = values
                        .GetValue(Keys.TRACK_SESSION,
                            Defaults.TRACK_SESSION);
                    m_TelemetryEnabled = values
                        .GetValue(Keys.TELEMETRY_ENABLED,
                            Defaults.TELEMETRY_ENABLED);
                    // The default list is assigned first, so a missing key or a null entry leaves
                    // the empty default in place.
                    m_TelemetryWhitelist
                        = Defaults.TELEMETRY_WHITELIST;
                    if (values
                        .Contains(Keys.TELEMETRY_WHITELIST))
                    {
                        // The value must be an ArrayList; any other type, such as a JSON object,
                        // makes this cast throw InvalidCastException.
                        var list = (ArrayList)values[Keys.TELEMETRY_WHITELIST];
                        if (list != null)
                        {
                            m_TelemetryWhitelist = list.ToList<string>();
                        }
                    }
                    m_TelemetryBlacklist
                        = Defaults.TELEMETRY_BLACKLIST;
                    if (values
                        .Contains(Keys.TELEMETRY_BLACKLIST))
                    {
                        var list = (ArrayList)values[Keys.TELEMETRY_BLACKLIST];
                        if (list != null)
                        {
                            m_TelemetryBlacklist = list.ToList<string>();
                        }
                    }
                    // The converter passed is Convert.ToBoolean, so a JSON true and the string
                    // "False" both convert, while a string it cannot parse, such as "yes", throws
                    // FormatException.
                    Dictionary<string, bool> trackingOptions
                        = values.GetValue(
                            Keys.TRACKING_OPTIONS,
                            Defaults.TRACKING_OPTIONS)
                                .ToDictionary<string, bool>(System.Convert.ToBoolean);
                    // Starts from the ignore list, so those six options are true unless the file
                    // sets them otherwise.
                    m_TrackingOptions
                        = AmplitudeIgnoreUserProperty.USER_PROPERTY_IGNORE_LIST;

                    // File entries win over the ignore list, and unknown names are added; for
                    // example {"disableCity": false, "foo": true} sets disableCity to false, adds
                    // foo as true and leaves the other five entries true.
                    foreach (var option in trackingOptions)
                    {
                        // Entries with an empty option name are dropped rather than stored.
                        if (!string.IsNullOrEmpty(option.Key))
                        {
                            m_TrackingOptions[option.Key] = option.Value;
                        }
                    }
                }
            }
        }
    }
}
