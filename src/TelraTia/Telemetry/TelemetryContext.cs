namespace TelraTia.Telemetry
{
    /// <summary>
    /// A named stretch of the game (a view) that LandanoTelemetry keeps on its context stack.
    /// </summary>
    public class TelemetryContext
    {
        private readonly string m_ContextName;
        private readonly bool m_TrackTelemetry;

        public TelemetryContext(string contextName, bool trackTelemetry)
        {
            m_ContextName = contextName;
            m_TrackTelemetry = trackTelemetry;
        }

        public string ContextName
        {
            get { return m_ContextName; }
        }

        public bool TrackTelemetry
        {
            get { return m_TrackTelemetry; }
        }

        /// <summary>
        /// Sends the events batched in this context when it ends; the game batches none, its
        /// events are logged as they happen.
        /// </summary>
        public void LogEvents()
        {
        }
    }
}
