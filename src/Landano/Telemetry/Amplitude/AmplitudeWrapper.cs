/*
 * Static wrapper around the Amplitude SDK. Load creates a telemetry service and a configuration
 * asset once, subscribes to the configuration's server response and starts loading it. When a
 * response arrives with Amplitude enabled, the handler initializes the SDK a single time, picks
 * the API key by device, sets user properties and subscribes to store purchases. LogEvent drops
 * events until then. An instance finalizer clears the flag and removes both subscriptions.
 */
using System;
using System.Collections.Generic;
using TelraTia.Configurations;
using TelraTia.Telemetry.Services;
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Products;
using Landano.Hardware;
using UnityEngine;

namespace Landano.Telemetry.Amplitude
{
    public class AmplitudeWrapper
    {
        /// <summary>
        /// Null means Load has not yet run; Load uses it as its guard.
        /// </summary>
        private static AmplitudeConfiguration m_Configuration = null;
        private const string INSTALL_DATE_KEY           = "INSTALL_DATE";
        private const string TOTAL_NUMBER_OF_SESSION_KEY= "TOTAL_NB_SESSIONS";
        private const string TOTAL_AMOUNT_SPENT_KEY     = "TOTAL_AMOUNT_SPENT";
        private const string TOTAL_NUMBER_OF_TRANSACTIONS_KEY = "TOTAL_NB_TRANSACTION";
        /// <summary>
        /// Day first, then month, then four-digit year.
        /// </summary>
        private const string DATE_FORMAT                = "dd/MM/yyyy";
        /// <summary>
        /// Set only by the server response handler and cleared by the finalizer.
        /// </summary>
        private static bool m_Initialized;
        private static AmplitudeTelemetryService m_Service;

        public  static AmplitudeConfiguration   Configuration
        {
            get
            {
                // Reading the configuration also creates the service and starts the load if that
                // has not happened yet.
                Load();
                return m_Configuration;
            }
        }
        public  static bool                     Initialized   => m_Initialized;

        ~AmplitudeWrapper()
        {
            m_Initialized = false;
            Store.PurchaseSucceeded -= OnPurchaseSucceeded;

            if(m_Configuration != null)
            {
                m_Configuration.ServerResponseReceived  -= OnServerResponseReceived;
                m_Configuration                         = null;
            }
        }

        public static void Load()
        {
            // Later calls do nothing, so the service is not recreated and the handler is not
            // subscribed twice.
            if(m_Configuration == null)
            {
                m_Service                               = TelemetryServiceManager.CreateService<AmplitudeTelemetryService>();
                m_Configuration                         = ScriptableObject.CreateInstance<AmplitudeConfiguration>();
                // Subscribed before Load so that a response raised during loading is still
                // handled.
                m_Configuration.ServerResponseReceived += OnServerResponseReceived;
                m_Configuration.Load();
            }
        }

        public static void LogEvent(string eventName, Dictionary<string, string> eventProperties)
        {
            // Events logged before a server response enables Amplitude are silently dropped.
            if(!m_Initialized){return;}
            if(eventProperties != null && eventProperties.Count > 0)
            {
                // ToObjValue returns one shared dictionary that is refilled on every call.
                global::Amplitude.Instance.logEvent(eventName, eventProperties.ToObjValue());
            }
            else
            {
                global::Amplitude.Instance.logEvent(eventName);
            }
        }

        private static void OnServerResponseReceived(DynamicConfiguration configuration = null)
        {
            // The cast gives null for the default argument or for another configuration type, and
            // then nothing happens.
            AmplitudeConfiguration _Config      = configuration as AmplitudeConfiguration;

            // The Initialized check makes SDK setup and the purchase subscription happen at most
            // once, even if several responses arrive.
            if(_Config != null && _Config.Enabled && !Initialized)
            {
                m_Initialized                           = true;
                string  _ApiKey                         = _Config.ApiKey;
                bool    isInternalDev                   = false;
                m_Service.IsEnabled                     = _Config.TelemetryEnabled;
                m_Service.LogInitEvents                 ();
                isInternalDev                           = Device.IsInternal;
                // Internal devices report to the internal development key instead of the regular
                // one.
                _ApiKey                                 = isInternalDev ? _Config.InternalDevApiKey : _ApiKey;
                
                //https://developers.amplitude.com/docs/unity#opt-out-of-automatic-tracking
                global::Amplitude.Instance.setTrackingOptions(_Config.TrackingOptions);
                global::Amplitude.Instance.init                 ( _ApiKey                   );
                global::Amplitude.Instance.logging              = _Config.DebugLogging;
                global::Amplitude.Instance.trackSessionEvents   ( _Config.TrackSessionEvents);
                // Set-once keeps the first recorded install date, so later initializations do not
                // overwrite it.
                global::Amplitude.Instance.setOnceUserProperty  ( INSTALL_DATE_KEY, DateTime.UtcNow.Date.ToString(DATE_FORMAT));
                // Adding 1 on each initialization makes this a running count of sessions.
                global::Amplitude.Instance.addUserProperty      ( TOTAL_NUMBER_OF_SESSION_KEY, 1 );
                Store.PurchaseSucceeded                 += OnPurchaseSucceeded;
                m_Service.UpdateUserProperties          ();
            }
        }

        private static void OnPurchaseSucceeded(StoreProduct product)
        {
            // The product's standardized price is added to the running total, passed as a string.
            global::Amplitude.Instance.addUserProperty(TOTAL_AMOUNT_SPENT_KEY,              product.StandardizedPrice.ToString()   );
            global::Amplitude.Instance.addUserProperty(TOTAL_NUMBER_OF_TRANSACTIONS_KEY,    1   );
        }
    }
}

public static class AmplitudeExtension
{
    /// <summary>
    /// Shared static buffer: each call clears it, so a returned dictionary is overwritten by the
    /// next call.
    /// </summary>
    private static Dictionary<string, object> m_EventProperties     = new Dictionary<string, object>();
    public static Dictionary<string,object> ToObjValue(this Dictionary<string, string> value)
    {
        m_EventProperties.Clear();
        foreach(var _Pair in value)
        {
            m_EventProperties.Add(_Pair.Key, _Pair.Value);
        }
        return m_EventProperties;
    }
}
