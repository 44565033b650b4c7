namespace TelraTia.Telemetry
{
    using System.Collections.Generic;

    /// <summary>
    /// An event name with its parameters, built up before it is logged.
    /// </summary>
    public class TelemetryEvent
    {
        private readonly string m_EventName;
        private readonly Dictionary<string, string> m_Parameters = new Dictionary<string, string>();

        public TelemetryEvent(string eventName)
        {
            m_EventName = eventName;
        }

        public string EventName
        {
            get { return m_EventName; }
        }

        public Dictionary<string, string> GetParameters
        {
            get { return m_Parameters; }
        }

        /// <summary>
        /// A second value for the same key replaces the first.
        /// </summary>
        public void AddParameter(string key, string value)
        {
            m_Parameters[key] = value;
        }
    }
}
