/*
 * Base class for a telemetry back end: subclasses implement the logging calls, and this class
 * keeps a queue of events that persists in SaveManager. Initialize restores the queue saved under
 * the given key, and QueueEvent appends an event and saves the queue. LogInitEvents empties and
 * saves the queue, then replays each event through CanLogEvent and LogEvent. Saving does nothing
 * until Initialize sets a key, so events queued earlier stay only in memory and are replaced when
 * Initialize loads the saved queue.
 */
namespace TelraTia.Telemetry.Services
{
    using System.Collections;
    using System.Collections.Generic;
    using TelraTia.JsonUtilities;

    /// <summary>
    /// One telemetry back end. Events logged while it is disabled are queued (the latest 100), kept
    /// in SaveManager under the service's key until LogInitEvents sends them.
    /// </summary>
    public abstract class TelemetryService
    {
        private const string EVENT_NAME_KEY = "name";
        private const string EVENT_PARAMETERS_KEY = "parameters";
        /// <summary>
        /// QueueEvent drops the oldest entry once the count passes this number, so at most 100
        /// events are kept.
        /// </summary>
        private const int MAX_QUEUED_EVENTS = 100;

        protected bool m_IsEnabled;
        protected bool m_IsInitialized;

        private string m_SaveManagerKey;
        private ArrayList m_QueuedEvents = new ArrayList();

        public abstract string Name { get; }

        public bool IsEnabled
        {
            get { return m_IsEnabled; }
            set { m_IsEnabled = value; }
        }

        public virtual void Initialize(string saveManagerKey)
        {
            m_SaveManagerKey = saveManagerKey;
            // If the saved text does not decode to an ArrayList, the queue starts empty.
            m_QueuedEvents = LandanoJson.jsonDecode(SaveManager.Instance.Load(m_SaveManagerKey, string.Empty)) as ArrayList ?? new ArrayList();
            m_IsInitialized = true;
        }

        public void QueueEvent(string eventName, Dictionary<string, string> parameters = null)
        {
            var queuedEvent = new Hashtable();
            queuedEvent[EVENT_NAME_KEY] = eventName;
            // Parameters may be null, and the null is stored as it is.
            queuedEvent[EVENT_PARAMETERS_KEY] = parameters;
            m_QueuedEvents.Add(queuedEvent);
            // For example, adding the 101st event drops the event at index 0, which is the oldest.
            if (m_QueuedEvents.Count > MAX_QUEUED_EVENTS)
            {
                m_QueuedEvents.RemoveAt(0);
            }
            SaveQueue();
        }

        /// <summary>
        /// Sends the events queued before the service was enabled, in their order.
        /// </summary>
        public void LogInitEvents()
        {
            // The queue is detached and the empty queue saved before any event is sent. Events
            // queued during the replay therefore go into the new queue, and the replayed events
            // are not saved again.
            var queuedEvents = m_QueuedEvents;
            m_QueuedEvents = new ArrayList();
            SaveQueue();
            foreach (Hashtable queuedEvent in queuedEvents)
            {
                string eventName = (string)queuedEvent[EVENT_NAME_KEY];
                Dictionary<string, string> parameters = null;
                // Events read back from the save hold their parameters as a decoded Hashtable,
                // which is copied into a string dictionary. Any value that is not a string becomes
                // null.
                var table = queuedEvent[EVENT_PARAMETERS_KEY] as Hashtable;
                if (table != null)
                {
                    parameters = new Dictionary<string, string>();
                    foreach (DictionaryEntry entry in table)
                    {
                        parameters[(string)entry.Key] = entry.Value as string;
                    }
                }
                if (CanLogEvent(eventName))
                {
                    LogEvent(eventName, parameters);
                }
            }
        }

        /// <summary>
        /// An override can refuse an event name, and LogInitEvents then drops that queued event.
        /// The base class allows every name.
        /// </summary>
        public virtual bool CanLogEvent(string eventName)
        {
            return true;
        }

        public abstract void LogEvent(string eventName, Dictionary<string, string> parameters = null);

        public abstract void LogIAPEvent(string productId, double price, string currency, string receipt, string transactionId);

        public abstract void StartTimedEvent(string eventName, Dictionary<string, string> parameters = null);

        public abstract void EndTimedEvent(string eventName, Dictionary<string, string> parameters = null);

        public abstract void SetUserProperty(string key, string value);

        public abstract void AddUserProperty(string key, Dictionary<string, string> parameters);

        public abstract void AppendUserProperty(string key, Dictionary<string, string> parameters);

        public abstract void RemoveUserProperty(string key);

        public abstract void UpdateUserProperties();

        private void SaveQueue()
        {
            // Before Initialize there is no key, so the queue is not persisted.
            if (!string.IsNullOrEmpty(m_SaveManagerKey))
            {
                SaveManager.Instance.Save(m_SaveManagerKey, LandanoJson.jsonEncode(m_QueuedEvents));
            }
        }
    }
}
