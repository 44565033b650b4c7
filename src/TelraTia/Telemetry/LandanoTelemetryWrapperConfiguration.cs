/*
 * Reads four telemetry settings from the dynamic configuration named "Telemetry" and exposes them
 * read-only. The Key override names the configuration, and LoadFromJsonFile copies each value out
 * of the decoded JSON table. Until a load runs, every flag is false and the allow list is empty.
 */
namespace TelraTia.Telemetry
{
    using System.Collections;
    using System.Collections.Generic;
    using TelraTia.Configurations;
    using TelraTia.Extensions;
    using TelraTia.JsonUtilities;

    /// <summary>
    /// LandanoTelemetry's settings, loaded under the key "Telemetry": the allow list of event names
    /// and the debug collection of every event name logged.
    /// </summary>
    public class LandanoTelemetryWrapperConfiguration : SwrveDynamicConfiguration
    {
        private const string CONFIG_FILENAME = "Telemetry";

        /// <summary>
        /// These are the JSON field names that LoadFromJsonFile reads. Each read pairs its key with
        /// a default value.
        /// </summary>
        private static class Keys
        {
            public const string IS_WHITELIST_ENABLED = "IsWhitelistEnabled";
            public const string EVENTS_WHITELIST = "EventsWhitelist";
            public const string IS_EVENT_NAME_COLLECTION_ENABLED = "IsEventNameCollectionEnabled";
            public const string IS_SEARCH_AD_ATTRIBUTES_ENABLED = "IsSearchAdAttributesEnabled";
        }

        private bool m_IsWhitelistEnabled;
        private List<string> m_EventsWhitelist = new List<string>();
        private bool m_IsEventNameCollectionEnabled;
        private bool m_IsSearchAdAttributesEnabled;

        protected override string Key
        {
            get { return CONFIG_FILENAME; }
        }

        public bool IsWhitelistEnabled
        {
            get { return m_IsWhitelistEnabled; }
        }

        /// <summary>
        /// This returns the live list, so changes a caller makes to it last until the next load
        /// assigns a new list.
        /// </summary>
        public List<string> EventsWhitelist
        {
            get { return m_EventsWhitelist; }
        }

        public bool IsEventNameCollectionEnabled
        {
            get { return m_IsEventNameCollectionEnabled; }
        }

        public bool IsSearchAdAttributesEnabled
        {
            get { return m_IsSearchAdAttributesEnabled; }
        }

        protected override void LoadFromJsonFile(JSONFile jsonFile)
        {
            Hashtable values = jsonFile.Values;
            m_IsWhitelistEnabled = values.GetValue(Keys.IS_WHITELIST_ENABLED, false);
            // The list arrives as an ArrayList and is converted to strings. An empty ArrayList is
            // passed as the default so that the result is a list rather than null.
            m_EventsWhitelist = values.GetValue(Keys.EVENTS_WHITELIST, new ArrayList()).ToList<string>();
            m_IsEventNameCollectionEnabled = values.GetValue(Keys.IS_EVENT_NAME_COLLECTION_ENABLED, false);
            m_IsSearchAdAttributesEnabled = values.GetValue(Keys.IS_SEARCH_AD_ATTRIBUTES_ENABLED, false);
        }
    }
}
