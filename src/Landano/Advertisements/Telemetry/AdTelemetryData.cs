/*
 * Groups the values for one ad telemetry event: event name, ad entry, service name, optional
 * duration, and whether mediation fields are wanted. All of them are fixed at construction and
 * read-only afterwards.
 */
using TelraTia.Telemetry;
using Landano.Advertisements;

namespace Landano.Advertisements.Telemetry
{
    /// <summary>
    /// This Class will encapsulate the AdTelemetry data to be passed off to the AdvertisementTelemetry class
    /// </summary>
    public class AdTelemetryData
    {
        public const string UNKNOWN_CODE = "UNKNOWN";

        /// <summary>
        /// These initializers are the fallbacks the constructor keeps when it is given null or
        /// empty strings.
        /// </summary>
        private bool m_IncludeMediationData = false;
        private string m_EventName = UNKNOWN_CODE;
        private AdConfig.AdEntry m_AdEntry = AdConfig.AdEntry.Empty;
        private string m_ServiceName = UNKNOWN_CODE;
        private string m_AdDuration = string.Empty;

        /// <summary>
        /// A null or empty eventName or serviceName keeps UNKNOWN_CODE, and a null or empty
        /// duration keeps an empty string, so these three properties never return null. The entry
        /// is stored as passed, with no fallback.
        /// </summary>
        public AdTelemetryData(string eventName, AdConfig.AdEntry entry, string serviceName, bool includeMediationData = false, string duration = null)
        {
            m_AdEntry = entry;
            m_IncludeMediationData = includeMediationData;
            if (!string.IsNullOrEmpty(eventName))
            {
                m_EventName = eventName;
            }
            if (!string.IsNullOrEmpty(serviceName))
            {
                m_ServiceName = serviceName;
            }
            if (!string.IsNullOrEmpty(duration))
            {
                m_AdDuration = duration;
            }
        }

        public string EventName
        {
            get { return m_EventName; }
        }
        
        public AdConfig.AdEntry AdEntry
        {
            get { return m_AdEntry; }
        }

        public string ServiceName
        {
            get { return m_ServiceName; }
        }

        public string AdDuration
        {
            get { return m_AdDuration; }
        }

        public bool IncludeMediationData
        {
            get { return m_IncludeMediationData; }
        }
        
    }
}
