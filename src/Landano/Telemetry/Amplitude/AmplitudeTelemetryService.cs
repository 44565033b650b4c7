/*
 * Forwards telemetry to the Amplitude SDK, through both global::Amplitude.Instance and
 * AmplitudeWrapper. SetUserProperty and RemoveUserProperty only edit a static staging dictionary.
 * UpdateUserProperties pushes that dictionary once AmplitudeWrapper reports it is initialized, and
 * LogEvent calls it before every event. AddUserProperty and AppendUserProperty skip the staging
 * dictionary and go straight to the SDK. CanLogEvent filters event names against the whitelist and
 * blacklist in AmplitudeWrapper.Configuration, and LogIAPEvent reports revenue from the store's
 * product data.
 */
using System.Collections.Generic;
using TelraTia.Monetization;
using TelraTia.Telemetry.Services;
using TelraTia.UnityIAP.Products;

namespace Landano.Telemetry.Amplitude
{
    public class AmplitudeTelemetryService : TelemetryService
    {
        #region Constants
        private const string SERVICE_NAME = "Amplitude";
        private const string DEBUG_TAG = "AMPLITUDE_TELEMETRY_SERVICE";

        private const string STANDARDIZED_PRICE = "StandardizedPrice";
        private const string REAL_CURRENCY_SPENT = "RealCurrencySpent";
        #endregion Constants

        /// <summary>
        /// Static, so every instance of this service shares one set of staged user properties.
        /// </summary>
        private static readonly Dictionary<string, object> m_UserProperties = new Dictionary<string, object>();
        /// <summary>
        /// A scratch dictionary reused for revenue properties; LogIAPEvent clears it before each
        /// fill.
        /// </summary>
        private static readonly Dictionary<string, object> m_EventProperties = new Dictionary<string, object>();

        #region Properties
        public override string Name
        {
            get
            {
                return SERVICE_NAME;
            }
        }
        #endregion Properties

        #region TelemetryService Overrides
        public override void Initialize(string saveManagerKey)
        {
            // Cleared on every call, including repeat calls that take the early return below.
            m_IsEnabled = false;

            // base.Initialize runs only while m_IsInitialized is false, so a second call does not
            // run it again.
            if (m_IsInitialized)
            {
                return;
            }

            base.Initialize(saveManagerKey);
        }

        public override void StartTimedEvent(string eventName, Dictionary<string, string> parameters = null)
        {
        }

        public override void EndTimedEvent(string eventName, Dictionary<string, string> parameters = null)
        {

        }

        public override void AddUserProperty(string key, Dictionary<string, string> parameters)
        {
            global::Amplitude.Instance.addUserProperty(key, parameters.ToObjValue());
        }

        public override void AppendUserProperty(string key, Dictionary<string, string> parameters)
        {
            global::Amplitude.Instance.appendUserProperty(key, parameters.ToObjValue());
        }

        public override void RemoveUserProperty(string key)
        {
            // Edits only the staged dictionary, and the SDK sees the change at the next
            // UpdateUserProperties. Empty keys and unknown keys are ignored.
            if (!string.IsNullOrEmpty(key) && m_UserProperties.ContainsKey(key))
            {
                m_UserProperties.Remove(key);
            }
        }

        public override void SetUserProperty(string key, string value)
        {
            // A null value is ignored, but an empty string is stored. An existing key is
            // overwritten.
            if (!string.IsNullOrEmpty(key) && value != null)
            {
                m_UserProperties[key] = value;
            }
        }

        public override void UpdateUserProperties()
        {
            // Before the wrapper is initialized nothing is sent, and the staged values wait for a
            // later call.
            if (AmplitudeWrapper.Initialized)
            {
                global::Amplitude.Instance.setUserProperties(m_UserProperties);
            }
        }

        public override bool CanLogEvent(string eventName)
        {
            // Both lists must agree. A null or empty whitelist allows every name. With whitelist
            // ["A"] and blacklist ["A"], event "A" is refused; with no whitelist, "B" passes
            // unless it is blacklisted.
            return IsEventWhiteListedInService(eventName) && !IsEventBlackListedInService(eventName);
        }

        private bool IsEventWhiteListedInService(string eventName)
        {
            List<string> whiteList = AmplitudeWrapper.Configuration.TelemetryWhitelist;
            bool canLogEvent = true;

            if (whiteList != null && whiteList.Count > 0)
            {
                canLogEvent = whiteList.Contains(eventName);
            }

            return canLogEvent;
        }

        public bool IsEventBlackListedInService(string eventName)
        {
            List<string> blackList = AmplitudeWrapper.Configuration.TelemetryBlacklist;
            bool cannotLogEvent = false;

            if (blackList != null && blackList.Count > 0)
            {
                cannotLogEvent = blackList.Contains(eventName);
            }

            return cannotLogEvent;
        }

        /// <summary>
        /// Does not check CanLogEvent itself. The staged user properties are pushed first so the
        /// SDK holds them before the event is sent.
        /// </summary>
        public override void LogEvent(string eventName, Dictionary<string, string> parameters = null)
        {
            UpdateUserProperties();

            AmplitudeWrapper.LogEvent(eventName, parameters);
        }

        public override void LogIAPEvent(string productId, double price, string currency, string receipt, string transactionId)
        {
            if (AmplitudeWrapper.Configuration.PurchaseTrackingEnabled)
            {
                StoreProduct product = SingletonComponent<TelraTia.UnityIAP.Store>.Instance.GetProduct(productId);
                // Clearing matters because Add throws on a key that is still present from the
                // previous purchase.
                m_EventProperties.Clear();
                m_EventProperties.Add(STANDARDIZED_PRICE, product.StandardizedPrice);
                m_EventProperties.Add(REAL_CURRENCY_SPENT, product.Price);
                // Reports a quantity of 1, with the product's standardized price as revenue and
                // the receipt and transaction id as passed in.
                global::Amplitude.Instance.logRevenue(productId, 1, product.StandardizedPrice, receipt, transactionId, null, m_EventProperties);
            }
        }

        #endregion TelemetryService Overrides
    }
}
