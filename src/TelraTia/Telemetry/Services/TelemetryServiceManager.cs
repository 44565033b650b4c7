/*
 * Holds the registered telemetry services in a static list and forwards timed events and user
 * property calls to each one in registration order. CreateService builds a service, initializes it
 * with a save key derived from its Name, and registers it. Dynamic properties are stored as
 * functions: setting one records the function and sends its current value at once.
 * UpdateUserProperties resends every recorded function's fresh value before asking each service to
 * update.
 */
namespace TelraTia.Telemetry.Services
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// The telemetry services in use; user property changes go to every one of them.
    /// </summary>
    public static class TelemetryServiceManager
    {
        /// <summary>
        /// For example, a Name of "Events" gives the save key "TelemetryService_Events". Two
        /// services with the same Name would share one saved queue.
        /// </summary>
        private const string SAVE_MANAGER_KEY_PREFIX = "TelemetryService_";

        private static readonly List<TelemetryService> m_Services = new List<TelemetryService>();

        /// <summary>
        /// Properties whose value is read again on every UpdateUserProperties.
        /// </summary>
        private static readonly Dictionary<string, Func<string>> m_DynamicUserProperties = new Dictionary<string, Func<string>>();

        public static IEnumerable<TelemetryService> ListOfServices
        {
            get { return m_Services; }
        }

        public static T CreateService<T>() where T : TelemetryService, new()
        {
            var service = new T();
            // A service created here misses plain property values sent earlier. It receives the
            // dynamic ones only at the next UpdateUserProperties.
            service.Initialize(SAVE_MANAGER_KEY_PREFIX + service.Name);
            m_Services.Add(service);
            return service;
        }

        public static void StartTimedEvent(string eventName, Dictionary<string, string> parameters)
        {
            m_Services.ForEach(service => service.StartTimedEvent(eventName, parameters));
        }

        public static void EndTimedEvent(string eventName, Dictionary<string, string> parameters)
        {
            m_Services.ForEach(service => service.EndTimedEvent(eventName, parameters));
        }

        public static void SetUserProperty(string key, string value)
        {
            m_Services.ForEach(service => service.SetUserProperty(key, value));
        }

        /// <summary>
        /// Setting the same key again replaces its function. The function is called now and again
        /// on every UpdateUserProperties.
        /// </summary>
        public static void SetUserProperty(string key, Func<string> value)
        {
            m_DynamicUserProperties[key] = value;
            SetUserProperty(key, value());
        }

        public static void SetUserProperties(IDictionary properties)
        {
            foreach (DictionaryEntry property in properties)
            {
                // A null value is passed on as null, not as an empty string.
                SetUserProperty(property.Key.ToString(), property.Value == null ? null : property.Value.ToString());
            }
        }

        public static void AddUserProperty(string key, Dictionary<string, string> parameters)
        {
            m_Services.ForEach(service => service.AddUserProperty(key, parameters));
        }

        public static void AppendUserProperty(string key, Dictionary<string, string> parameters)
        {
            m_Services.ForEach(service => service.AppendUserProperty(key, parameters));
        }

        public static void UpdateUserProperties()
        {
            foreach (var property in m_DynamicUserProperties)
            {
                // Each dynamic value is resent to every service, even when it has not changed.
                SetUserProperty(property.Key, property.Value());
            }
            m_Services.ForEach(service => service.UpdateUserProperties());
        }
    }
}
