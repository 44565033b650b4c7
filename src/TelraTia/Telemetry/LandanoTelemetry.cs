namespace TelraTia.Telemetry
{
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using Landano.Advertisements;
    using TelraTia.Configurations;
    using TelraTia.JsonUtilities;
    using TelraTia.Telemetry.Services;
    using UnityEngine;

    public static class LandanoTelemetry
    {
        private const string ALL_EVENTS_FILE_NAME = "TelemetryEvents.json";
        private const string DEBUG_KEY = "DEBUG";
        private const string GENERIC_TAG = "[generic]";
        private const string TYPE_KEY = "TYPE";
        private const string UNKNOWN = "UNKNOWN";

        private static readonly char SLASH = Path.DirectorySeparatorChar;
        /// <summary>
        /// Maps each event name seen to 1 or 0, the allow-list bypass flag of its latest log.
        /// </summary>
        public static Hashtable m_TelemetryEventNames = new Hashtable();
        private static LandanoTelemetryWrapperConfiguration m_Configuration = null;
        private static HashSet<string> m_TelemetryEventCurrentSession = new HashSet<string>();
        private static bool m_UsingTelemetryGenerator3 = false;
        private static Stack<TelemetryContext> m_ContextStack = new Stack<TelemetryContext>();

        /// <summary>
        /// Runs once, on the first use of any member of this class.
        /// </summary>
        static LandanoTelemetry()
        {
            Initialize();
        }

        public static LandanoTelemetryWrapperConfiguration Configuration
        {
            get
            {
                // The configuration is created and loaded on first access only. Later reads return
                // the same instance.
                if (m_Configuration == null)
                {
                    m_Configuration = LandanoTelemetryWrapperConfiguration.Create<LandanoTelemetryWrapperConfiguration>();
                    m_Configuration.Load();
                }

                return m_Configuration;
            }
        }

        /// <summary>
        /// Initializes the telemetry service and fetches all of the previous events that have been logged
        /// </summary>
        private static void Initialize()
        {
            TelemetryLocationInfo.Initialize();

            // GeneratorVersion3 is a new addition to the Telemetry class in the Telemetry Plugin Version 3.
            System.Type telemetryType = typeof(global::Telemetry);

            // The Telemetry type is checked for the field by reflection, so either plugin version
            // compiles against this class.
            if (telemetryType.GetField("GeneratorVersion3") != null)
            {
                m_UsingTelemetryGenerator3 = true;
            }

            // Initialize configuration
            Configuration.Updated -= OnConfigurationUpdated;
            Configuration.Updated += OnConfigurationUpdated;

            // Initialize services
            InitializeServices();

            // Because Initialize repeats on each configuration update, this call and the reload
            // below repeat too.
            SaveManager.Instance.LogNewInstall();
            LoadLoggedEvents();
        }

        #region Public Methods
        /// <summary>
        /// <para>
        /// Logs the event defined by eventName with an optional dictionary of additional parameters.
        /// </para>
        ///
        /// If ignoresWhitelist is false and <see cref="LandanoTelemetryWrapperConfiguration.IsWhitelistEnabled"/> is true then it will only log the event if it is contained within the whitelist prefab.
        /// If ignoresWhitelist is true then the whitelist will be completely ignored.
        /// <example>
        /// <code>
        /// LandanoTelemetry.LogEvent("New.Event.Name", new Dictionary&lt;string, string&gt;() { { "hello", "world" } });
        /// </code>
        /// </example>
        /// </summary>
        /// <param name="eventName">Name of the event that you wish to log</param>
        /// <param name="parameters">A dictionary of any key value pairs that you wish to log with the event</param>
        /// <param name="ignoreWhitelist">If false then the event will only be logged if it is whitelisted, otherwise if true it will be logged no matter what</param>
        public static void LogEvent(string eventName, Dictionary<string, string> parameters = null, bool ignoreWhitelist = false)
        {
            // Tagging runs first, so the allow-list check and the saved name both see the
            // "[generic]" prefix. Allow-list entries for tagged events must include that prefix.
            TagGenericEvents(ref eventName, ref parameters);
            // Names are recorded before the allow-list check, so filtered-out events still end up
            // in the events file.
            SaveEventNames(eventName, ignoreWhitelist);

            if (IsEventWhitelisted(eventName, ignoreWhitelist))
            {
                // The tag is removed only after filtering, so services never receive "[generic]"
                // in a name.
                eventName = eventName.Replace(GENERIC_TAG, string.Empty);

                // Empty segments between dots become UNKNOWN, e.g. "Shop..Buy" becomes
                // "Shop.UNKNOWN.Buy". This runs only when ".." occurs, so a single leading or
                // trailing dot is left as it is.
                if (!string.IsNullOrEmpty(eventName) && eventName.Contains(".."))
                {
                    List<string> names = new List<string>(eventName.Split('.'));

                    for (int i = 0; i < names.Count; i++)
                    {
                        if (string.IsNullOrEmpty(names[i]))
                        {
                            names[i] = UNKNOWN;
                        }
                    }

                    eventName = string.Join(".", names.ToArray());
                }

                // Disabled services queue the event. Enabled services may still drop it through
                // CanLogEvent.
                foreach (TelemetryService service in TelemetryServiceManager.ListOfServices)
                {
                    if (service.IsEnabled)
                    {
                        if (service.CanLogEvent(eventName))
                        {
                            service.LogEvent(eventName, parameters);
                        }
                    }
                    else
                    {
                        service.QueueEvent(eventName, parameters);
                    }
                }
            }

            // This runs whether or not the event passed the allow list. A filtered event is passed
            // here with its tag still on.
            AdvertisementHelper.ShowTelemetryInterstitial(eventName, "LogEvent");
        }

        /// <summary>
        /// <para>
        /// Logs the TelemetryEvent's name with the value's from its getParameters function.
        /// </para>
        /// If ignoresWhitelist is false and <see cref="LandanoTelemetryWrapperConfiguration.IsWhitelistEnabled"/> is true then it will only log the event if it is contained within the whitelist prefab.
        /// If ignoresWhitelist is true then the whitelist will be completely ignored.
        /// <example>
        /// <code>
        /// LandanoTelemetry.LogEvent(new CustomEvent());
        /// </code>
        /// </example>
        /// </summary>
        /// <param name="telemetryEvent">The event that you wish to log</param>
        /// <param name="ignoreWhitelist">If false then the event will only be logged if it is whitelisted, otherwise if true it will be logged no matter what</param>
        public static void LogEvent(TelemetryEvent telemetryEvent, bool ignoreWhitelist = false)
        {
            // GetParameters is read once here and passed on to the string overload.
            LogEvent(telemetryEvent.EventName, telemetryEvent.GetParameters, ignoreWhitelist);
        }

        /// <summary>
        /// Sends a debug event with a TYPE key we can use to search telemetry dashboards
        /// and an optional dictionary of additional properties.
        /// </summary>
        /// <param name="typeName">The only key logged on the Debug event</param>
        /// <param name="parameters">Any other properties you'd like to send with the event</param>
        public static void LogDebug(string typeName, Dictionary<string, string> parameters = null)
        {
            if (parameters == null)
            {
                parameters = new Dictionary<string, string>();
            }

            if (!parameters.ContainsKey(TYPE_KEY))
            {
                parameters.Add(TYPE_KEY, typeName);
            }

            // Debug events always bypass the allow list. A caller-supplied dictionary gets TYPE
            // added in place, and an existing TYPE is kept.
            LogEvent(DEBUG_KEY, parameters, true);
        }

        /// <summary>
        /// Starts a timed event on all logging services. 
        /// </summary>
        /// <param name="eventName">Name of the event that you wish to start</param>
        /// <param name="parameters">A dictionary of any key value pairs that you wish to log on start or at the end of the event</param>
        /// <param name="ignoreWhitelist">If false then the event will only be logged if it is whitelisted, otherwise if true it will be logged no matter what</param>
        public static void StartTimedEvent(string eventName, Dictionary<string, string> parameters = null, bool ignoreWhitelist = false)
        {
            TagGenericEvents(ref eventName, ref parameters);
            SaveEventNames(eventName, ignoreWhitelist);

            if (IsEventWhitelisted(eventName, ignoreWhitelist))
            {
                eventName = eventName.Replace(GENERIC_TAG, string.Empty);
                // Timed events go through the manager as a whole, and their names skip the
                // empty-segment replacement done in LogEvent.
                TelemetryServiceManager.StartTimedEvent(eventName, parameters);
            }

            AdvertisementHelper.ShowTelemetryInterstitial(eventName, "StartTimedEvent");
        }

        /// <summary>
        /// Ends a timed event on all logging services.
        /// </summary>
        /// <param name="eventName">Name of the event that you wish to end</param>
        /// <param name="parameters">A dictionary of any key value pairs that you wish to log on start or at the end of the event</param>
        /// <param name="ignoreWhitelist">If false then the event will only be logged if it is whitelisted, otherwise if true it will be logged no matter what</param>
        public static void EndTimedEvent(string eventName, Dictionary<string, string> parameters = null, bool ignoreWhitelist = false)
        {
            TagGenericEvents(ref eventName, ref parameters);
            SaveEventNames(eventName, ignoreWhitelist);

            if (IsEventWhitelisted(eventName, ignoreWhitelist))
            {
                eventName = eventName.Replace(GENERIC_TAG, string.Empty);
                TelemetryServiceManager.EndTimedEvent(eventName, parameters);
            }

            AdvertisementHelper.ShowTelemetryInterstitial(eventName, "EndTimedEvent");
        }

        public static void LogError(string errorName, string message)
        {
        }

        public static void OnPageViewed()
        {
        }

        /// <summary>
        /// Records a transaction, such as an in-app products purchase, on all enabled services.
        /// </summary>
        public static void LogIAPEvent(string productId, double price, string currency, string receipt, string transactionId)
        {
            // Purchases skip tagging, the allow list and name saving. Disabled services do not
            // queue them.
            foreach (TelemetryService service in TelemetryServiceManager.ListOfServices)
            {
                if (service.IsEnabled)
                {
                    service.LogIAPEvent(productId, price, currency, receipt, transactionId);
                }
            }

            // The interstitial is keyed by the product name looked up from the ID, not by an event
            // name.
            AdvertisementHelper.ShowTelemetryInterstitial(TelemetryUtils.ProductNameFromID(productId), "LogPurchaseEvent");
        }

        /// <summary>
        /// Begins a new telemetry context.
        /// Useful for batching events and aggregating data.
        /// For example, a workout multiple exercises, and
        /// each exercise can have multiple exercise steps.
        /// In this case, we need to collect step data and
        /// compile it into one exercise event. That exercise
        /// event then becomes part of another context, the
        /// workout context, which is sent to the Telemetry
        /// when it's done.
        /// </summary>
        public static void StartContext(TelemetryContext telemetryContext)
        {
            m_ContextStack.Push(telemetryContext);
        }

        /// <summary>
        /// Ends the current context by automatically sending all events.
        /// </summary>
        public static void EndContext()
        {
            if (m_ContextStack.Count > 0)
            {
                // LogEvents runs before Pop, so the ending context is still the current one while
                // its events are sent. On an empty stack EndContext does nothing.
                TelemetryContext currentContext = m_ContextStack.Peek();
                currentContext.LogEvents();
                m_ContextStack.Pop();
            }
        }

        public static void ClearContext()
        {
            m_ContextStack.Clear();
        }

        /// <summary>
        /// Returns the most recent context, null if none are present.
        /// </summary>
        /// <returns></returns>
        public static TelemetryContext GetCurrentContext()
        {
            if (m_ContextStack.Count == 0)
            {
                Debug.LogError("There is no context on the stack");
                return null;
            }

            return m_ContextStack.Peek();
        }

        /// <summary>
        /// Returns all of the contexts currently present in the stack.
        /// </summary>
        /// <returns></returns>
        public static string GetFullContext()
        {
            StringBuilder context = new StringBuilder();

            // Stack.ToArray puts the top first, so walking down from the last index gives oldest
            // to newest, e.g. "Workout.Exercise." with a trailing dot.
            for (int i = m_ContextStack.Count - 1; i >= 0; i--)
            {
                TelemetryContext tempContext = m_ContextStack.ToArray()[i];
                context.AppendFormat("{0}.", tempContext.ContextName);
            }

            return context.ToString();
        }

        /// <summary>
        /// Returns a string that indicates the path where all of the logged telemetry events are saved.
        /// </summary>
        /// <returns></returns>
        public static string GetTelemetryEventsFilePath()
        {
            // The file sits directly under persistentDataPath, joined with the platform separator.
            return Application.persistentDataPath + SLASH + ALL_EVENTS_FILE_NAME;
        }
        #endregion

        /// <summary>
        /// Gets the number of all logged event names.
        /// </summary>
        public static int GetTotalEventCounts()
        {
            return m_TelemetryEventNames.Count;
        }

        /// <summary>
        /// Gets the number of event names logged in session
        /// </summary>
        public static int GetTotalEventCurrentSession()
        {
            return m_TelemetryEventCurrentSession.Count;
        }

        /// <summary>
        /// Sets the user properties, creates a new user property if it does not exist or
        /// overwrites it it does exist. Can use to replace user properties if already set
        /// in <c>InitializeUserProperties</c>
        /// </summary>
        public static void SetUserProperty(string key, System.Func<string> value)
        {
            TelemetryServiceManager.SetUserProperty(key, value);
            // The delegate is passed to the manager, and it is also invoked once here for the
            // local log.
            LogUserProperty(key, value.Invoke());
        }

        /// <summary>
        /// Allows you to set a user property based on a dictionary of parameters
        /// May overwrite data if the key already exists
        /// </summary>
        /// <param name="key"></param>
        /// <param name="parameters"></param>
        public static void AddUserProperty(string key, Dictionary<string, string> parameters)
        {
            TelemetryServiceManager.AddUserProperty(key, parameters);
            LogUserProperty(key, parameters);
        }

        /// <summary>
        /// Attempts to append a user property based on a key/value pair of parameters
        /// will create a new user property if key doesn't exist
        /// </summary>
        /// <param name="key"></param>
        /// <param name="parameters"></param>
        public static void AppendUserProperty(string key, Dictionary<string, string> parameters)
        {
            TelemetryServiceManager.AppendUserProperty(key, parameters);
            LogUserProperty(key, parameters);
        }

        public static void SetUserProperty(string key, string value)
        {
            TelemetryServiceManager.SetUserProperty(key, value);
            LogUserProperty(key, value);
        }

        /// <summary>
        /// Allows collection to be public for the TelemetryServiceManager access
        /// </summary>
        /// <param name="properties"></param>
        public static void SetUserProperties(IDictionary properties)
        {
            // Each key and value is logged as its ToString text after the manager has received the
            // whole collection.
            TelemetryServiceManager.SetUserProperties(properties);

            foreach (DictionaryEntry item in properties)
            {
                LogUserProperty(item.Key.ToString(), item.Value.ToString());
            }
        }

        /// <summary>
        /// Allows collection to be public for the TelemetryServiceManager access
        /// </summary>
        public static void UpdateUserProperties()
        {
            TelemetryServiceManager.UpdateUserProperties();
        }

        private static void InitializeServices()
        {
        }


        /// <summary>
        /// Fetches all of the previously logged events from the TelemetryEvents.json file in the Application.persistentDataPath.
        /// </summary>
        private static void LoadLoggedEvents()
        {
            // With no file yet, the table starts empty and fills as events are logged.
            if (!File.Exists(GetTelemetryEventsFilePath()))
            {
                return;
            }

            Hashtable eventDictionary = (Hashtable)LandanoJson.jsonDecode(File.ReadAllText(GetTelemetryEventsFilePath()));

            // A decode that gives null leaves the current table in place instead of clearing it.
            if (eventDictionary != null)
            {
                // The loaded table replaces the in-memory one, including names added since the
                // last write.
                m_TelemetryEventNames = eventDictionary;
            }
        }

        /// <summary>
        /// Determines whether we're using the Telemetry: Analytics & Events (Generator Version 1)
        /// or the Telemetry: Analyitics & Events 3 (Generator Version 3) plugins. If we're using
        /// version 3, the app needs additional prefixes and removals in order to maintain tag
        /// organization on the Telemetry dashboard.
        /// </summary>
        /// <param name="eventName"></param>
        /// <param name="parameters"></param>
        private static void TagGenericEvents(ref string eventName, ref Dictionary<string, string> parameters)
        {
            // Without generator version 3, names and parameters pass through unchanged.
            if (m_UsingTelemetryGenerator3)
            {
                if (parameters != null)
                {
                    // The copy keeps the removal of "custom" from changing the caller's
                    // dictionary.
                    parameters = new Dictionary<string, string>(parameters);

                    // A "custom" key marks the event as non-generic, so the name stays untagged
                    // and the key is not sent on. With null parameters the name is always tagged.
                    if (parameters.Remove("custom"))
                    {
                        return;
                    }
                }

                eventName = GENERIC_TAG + eventName;
            }
        }

        private static bool IsEventWhitelisted(string eventName, bool ignoreWhitelist = false)
        {
            // Short-circuiting means the configuration is not read at all when the allow list is
            // ignored. With the list disabled, every event passes.
            return ignoreWhitelist
                || Configuration.IsWhitelistEnabled == false
                || Configuration.EventsWhitelist.Contains(eventName);
        }

        private static void OnConfigurationUpdated(TelraTia.Configurations.DynamicConfiguration configuration)
        {
            Initialize();
        }

        private static void SaveEventNames(string eventName, bool ignoreWhitelist)
        {
            if (Configuration.IsEventNameCollectionEnabled)
            {
                if (!m_TelemetryEventNames.ContainsKey(eventName))
                {
                    // 1 means the last call bypassed the allow list, 0 that it did not. A repeated
                    // name keeps only the flag from its latest call.
                    m_TelemetryEventNames.Add(eventName, ignoreWhitelist ? 1 : 0);
                }
                else
                {
                    m_TelemetryEventNames[eventName] = ignoreWhitelist ? 1 : 0;
                }

                m_TelemetryEventCurrentSession.Add(eventName);

                // The whole table is rewritten to disk on every call while collection is enabled.
                string jsonString = LandanoJson.jsonEncode(m_TelemetryEventNames, true);
                File.WriteAllText(GetTelemetryEventsFilePath(), jsonString);
            }
        }

        private static void LogUserProperty(string userPropertyName, string userPropertyValue)
        {
        }

        private static void LogUserProperty(string userPropertyName, Dictionary<string, string> parameters)
        {
        }
    }
}
