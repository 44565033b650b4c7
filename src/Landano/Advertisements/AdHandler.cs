/*
 * Runs one advertisement request on a Unity game object by walking an ordered list of ad entries,
 * one entry at a time. ManageAd or ManagePreloadRewardVideo arms the handler, and Update then
 * takes the next entry and either caches it (preload) or requests its display, with
 * m_IsCurrentlyProcessingAd blocking further passes until a result arrives. Results come back as
 * AdStatusListener events in OnCallbackReceived, which either frees Update to try the next entry
 * or finishes the cycle. Finishing destroys the game object, and OnDestroy hands the caller one
 * bool. Subclasses supply the network-specific load calls and report back through the protected
 * status methods.
 */
namespace Landano.Advertisements
{
    using TelraTia.Extensions;
    using TelraTia.SceneManagement;
    using TelraTia.Telemetry;
    using Services;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Telemetry;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using Utilities;

    public class AdHandler : MonoBehaviour
    {
        /// <summary>
        /// Awake removes this text from the game object's name, so an object named "AdHandler"
        /// followed by a service name resolves to that service.
        /// </summary>
        public const string HANDLER_PREFIX = "AdHandler";

        private const string FLOW_ACTION_GO_TO_AGE_GATE_POPUP = "GO_TO_ADVERTISEMENT_AGE_GATE_POPUP";
        private const string CACHE_RESULT = "ADCACHERESULT";
        private const string UNKNOWN_LOCATION = "UNKNOWN";
        private const string AD_IMPRESSION = "ADIMPRESSION";
        private const string FIRST_IMPRESSION = "FIRST_IMPRESSION";
        private const string PREVIOUS_NETWORK = "previous_network";
        private const string AD_COMPLETED = "ADCOMPLETED";
        private const string AD_CLICKED = "ADCLICKED";
        private const string ERROR_CODE = "error_code";
        private const string NONE = "NONE";

        public const string AD_REQUESTED = "ADREQUESTED";
        private const string AD_CACHE_FAILED = "AD_CACHE_FAILED";
        private const string AD_CACHE_TIME_OUT = "AD_CACHE_TIME_OUT";

        /// <summary>
        /// Overwritten from each entry in Update before PreLoadAdService or CallService reads it.
        /// </summary>
        protected AdConfig.AdType m_AdType = AdConfig.AdType.Interstitial;
        protected IOrderedEnumerable<AdConfig.AdEntry> m_AdEntryList;
        protected Action<bool> m_Callback;
        protected Action<AdConfig.AdEntry, AdWrapper.eCacheStatus> m_RefreshCacheCallback;
        protected AdConfig.AdEntry m_AdBeingProcessed;
        protected bool m_AdFailed;
        protected bool m_PreloadSuccess;
        protected bool m_PreloadFailed;
        protected bool m_AdSuccess;
        protected bool m_IsPreloadAction;
        /// <summary>
        /// Starts true so Update does nothing until InitHandler clears it; after an entry is
        /// started, only AttemptNextAdEntry clears it again.
        /// </summary>
        protected bool m_IsCurrentlyProcessingAd = true;
        protected Landano.Advertisements.Services.AdStatusListener m_Listener;

        /// <summary>
        /// Only ever grows, so each entry is tried at most once per handler.
        /// </summary>
        private int m_CurrentAdEntryIndex;
        private bool m_IsDestroyed;
        /// <summary>
        /// Captured in Awake and put back by FinishAdCycle on the non-refresh path after
        /// AD_DISPLAYED muted audio.
        /// </summary>
        private float m_AudioListenerVolume;
        /// <summary>
        /// Comes from the service configuration and is passed to both the caching and the display
        /// timer.
        /// </summary>
        private int m_WaitTime;
        /// <summary>
        /// Set in CallService; on AD_DISMISSED it is subtracted from m_AdTimedAtComplete to give
        /// m_AdDuration.
        /// </summary>
        private double m_AdTimeAtStart;
        private double m_AdTimedAtComplete;
        private double m_AdDuration;

        public event Action<AdConfig.AdEntry, AdWrapper.eCacheStatus> RefreshCacheCallback
        {
            add
            {
                // Removing before adding keeps a subscriber registered once even if it subscribes
                // repeatedly; removing an absent handler does nothing.
                m_RefreshCacheCallback -= value;
                m_RefreshCacheCallback += value;
            }
            remove
            {
                m_RefreshCacheCallback -= value;
            }            
        }

        /// <summary>
        /// Display mode: the callback later receives m_AdSuccess from OnDestroy.
        /// </summary>
        public virtual void ManageAd(IOrderedEnumerable<AdConfig.AdEntry> adEntry, Action<bool> callback, bool testMode)
        {
            InitHandler(adEntry, callback, false);
        }

        /// <summary>
        /// Preload mode: entries are cached rather than shown, and the callback receives
        /// m_PreloadSuccess.
        /// </summary>
        public virtual void ManagePreloadRewardVideo(IOrderedEnumerable<AdConfig.AdEntry> adEntry, Action<bool> callback = null)
        {
            InitHandler(adEntry, callback, true);
        }

        private void OnApplicationFocus(bool hasFocus)
        {
            // Losing focus does nothing here; only regaining it resumes the listener's timer.
            if (hasFocus)
            {
                m_Listener.ResumeTimer();
            }
        }

        /// <summary>
        /// Unity runs Awake when the component is created, so the listener and wait time are set
        /// before ManageAd can be called; the subscription is what routes every status change to
        /// OnCallbackReceived.
        /// </summary>
        protected virtual void Awake()
        {
            var adName = this.name.Replace(HANDLER_PREFIX, string.Empty);
            var service = AdvertisementHelper.GetAdServiceFromName(adName);
            m_WaitTime = service.Advertisement.Configuration.AdHandlerWaitTime;
            this.m_Listener = service.Listener;
            m_AudioListenerVolume = AudioListener.volume;
            this.m_Listener.OnAdStatusReceived += OnCallbackReceived;
        }

        /// <summary>
        /// Reached through Destroy in CleanUpHandler, so this is the one place the caller learns
        /// the outcome; both callbacks are cleared afterwards.
        /// </summary>
        protected virtual void OnDestroy()
        {
            if (m_IsPreloadAction)
            {
                m_Callback.SafeInvoke(m_PreloadSuccess);
            }
            else
            {
                m_Callback.SafeInvoke(m_AdSuccess);
            }
            
            m_RefreshCacheCallback = null;
            m_Callback = null;
        }

        protected virtual void InitHandler(IOrderedEnumerable<AdConfig.AdEntry> adEntry, Action<bool> callback, bool isPreloading)
        {
            m_Callback = callback;
            m_AdEntryList = adEntry;
            m_IsPreloadAction = isPreloading;
            // Clearing this flag is what lets the next Update start on the first entry.
            m_IsCurrentlyProcessingAd = false;
        }

        /// <summary>
        /// Announces the cache request and starts the caching timer with m_WaitTime before handing
        /// the id to the type-specific load method.
        /// </summary>
        protected virtual void PreLoadAdService(string id)
        {
            m_Listener.SendServiceStatus(AdStatusListener.eAdvertisementServiceStatus.AD_CACHE_REQUESTED);
            m_Listener.StartAdvertisementTimer(AdvertisementTimerTracker.eTimerType.AD_CACHING, m_WaitTime);

            switch (m_AdType)
            {
                case AdConfig.AdType.Interstitial:
                    LoadInterstitialAd(id);
                    break;
                case AdConfig.AdType.Reward:
                    LoadRewardedAd(id);
                    break;
                case AdConfig.AdType.Video:
                    LoadVideoAd(id);
                    break;
            }
        }
        
        protected virtual void LoadInterstitialAd(string id) { }

        protected virtual void LoadVideoAd(string id) { }

        protected virtual void LoadRewardedAd(string id){ }

        protected virtual void CacheSuccess(string info = "")
        {
            // A cache success only counts in preload mode; in display mode nothing changes here.
            if (m_IsPreloadAction)
            {
                m_PreloadSuccess = true;
                m_Listener.SendServiceStatus(AdStatusListener.eAdvertisementServiceStatus.AD_CACHE_SUCCESS);
            }
        }

        protected virtual void CacheFailed(string error = "")
        {
            // Sets the flag in either mode, and AttemptNextAdEntry reads it to report FAILED to
            // refresh subscribers.
            m_PreloadFailed = true;
            m_Listener.SendServiceStatus(AdStatusListener.eAdvertisementServiceStatus.AD_CACHE_FAILED);
        }

        protected virtual void AdShowFailed()
        {
            m_AdSuccess = false;
            m_AdFailed = true;
            m_Listener.SendServiceStatus(AdStatusListener.eAdvertisementServiceStatus.AD_DISPLAY_FAILED);
        }

        protected virtual void AdShowSuccess()
        {
            m_AdSuccess = true;
            m_AdFailed = false;
            m_Listener.SendServiceStatus(AdStatusListener.eAdvertisementServiceStatus.AD_DISMISSED);
        }

        /// <summary>
        /// Logs the request event and a second one with ERROR_CODE NONE, records the start time
        /// used for the duration on AD_DISMISSED, then starts the display timer with m_WaitTime.
        /// </summary>
        protected virtual void CallService()
        {
            var beginEvent = AdvertisementTelemetry.GetTelemetryEvent(new AdTelemetryData(AD_REQUESTED, m_AdBeingProcessed, m_Listener.AdInfo.ServiceName));
            AdvertisementTelemetry.LogEvent(beginEvent);

            var successEvent = AdvertisementTelemetry.GetTelemetryEvent(new AdTelemetryData(AD_REQUESTED, m_AdBeingProcessed, m_Listener.AdInfo.ServiceName, true));
            successEvent.AddParameter(ERROR_CODE, NONE);
            AdvertisementTelemetry.LogEvent(successEvent);
            this.m_AdTimeAtStart = AdUtils.GetUnixTimestamp();
            this.m_Listener.SendServiceStatus(AdStatusListener.eAdvertisementServiceStatus.AD_DISPLAY_REQUESTED);
            this.m_Listener.StartAdvertisementTimer(AdvertisementTimerTracker.eTimerType.AD_DISPLAY, m_WaitTime);
        }

        protected virtual void HandleRewardResult(AdRewardInfo.eRewardResult status)
        {
            AdvertisementHelper.AdRewardResult(status);
        }

        protected virtual void CleanUpHandler()
        {
            // The guard keeps this to one run, since both the end of the entry list and
            // FinishAdCycle can reach it.
            if (!this.m_IsDestroyed)
            {
                AdvertisementStatusHandler.StopAdvertisementTimerForAllServices();
                if (this.m_Listener != null)
                {
                    this.m_Listener.OnAdStatusReceived -= OnCallbackReceived;
                    // Resetting RefreshRequested means the listener's next use begins outside
                    // refresh mode.
                    m_Listener.RefreshRequested = false;
                }
                // Unity destroys the object at the end of the frame, which then runs OnDestroy and
                // the caller's callback.
                UnityEngine.Object.Destroy(this.gameObject);
                m_IsDestroyed = true;
            }
        }

        protected virtual void TriggerAgeGate(Action<bool> callback = null)
        {
            // Entries without UseAgeGate are skipped; otherwise LOCATION reads "prefix :
            // location", the callback travels under PARAMETER, and the popup scene loads
            // additively on top of the current one.
            if (m_AdBeingProcessed.UseAgeGate)
            {
                var parameter = new Dictionary<string, object>();

                parameter["LOCATION"] = this.m_AdBeingProcessed.LocationPrefix + " : " + this.m_AdBeingProcessed.Location;
                parameter["PARAMETER"] = callback;

                FlowManager.Instance.TriggerAction(FLOW_ACTION_GO_TO_AGE_GATE_POPUP, parameter, loadSceneMode: LoadSceneMode.Additive);
            }
        }

        /// <summary>
        /// Example with two entries in preload mode: entry 0 is cached and reports AD_CACHE_FAILED,
        /// so AttemptNextAdEntry frees the loop; the next frame takes entry 1, whose
        /// AD_CACHE_SUCCESS finishes the cycle and OnDestroy reports true.
        /// </summary>
        private void Update()
        {
            if (!m_IsCurrentlyProcessingAd)
            {
                m_IsCurrentlyProcessingAd = true;

                // Past the last entry the handler cleans up; in refresh mode this is the normal
                // end, and the m_PreloadSuccess kept by AttemptNextAdEntry is what OnDestroy
                // reports.
                if (m_CurrentAdEntryIndex < m_AdEntryList.Count())
                {
                    m_AdBeingProcessed = m_AdEntryList.ElementAt(m_CurrentAdEntryIndex);
                    m_CurrentAdEntryIndex++;

                    m_AdType = m_AdBeingProcessed.AdType();
                    // Published globally so other code can see which type is in progress.
                    AdvertisementHelper.CurrentAdType = m_AdType;

                    if (!m_AdFailed || !m_PreloadFailed)
                    {
                        if (m_IsPreloadAction)
                        {
                            PreLoadAdService(m_AdBeingProcessed.Id);
                        }
                        else
                        {
                            CallService();
                        }
                    }
                }
                else
                {
                    CleanUpHandler();
                }
            }
        }

        /// <summary>
        /// Called after failures and timeouts, and after each success in refresh mode; there it
        /// tells RefreshCacheCallback subscribers whether this entry cached, based on
        /// m_PreloadFailed.
        /// </summary>
        private void AttemptNextAdEntry()
        {
            if(m_Listener.RefreshRequested)
            {
                if (m_PreloadFailed)
                {
                    m_RefreshCacheCallback.SafeInvoke(m_AdBeingProcessed, AdWrapper.eCacheStatus.FAILED);
                }
                else
                {
                    m_RefreshCacheCallback.SafeInvoke(m_AdBeingProcessed, AdWrapper.eCacheStatus.SUCCESS);
                }                
            }

            // The flags are cleared so the next entry starts clean and the Update loop resumes.
            // In refresh mode a preload success is kept so OnDestroy can report it.
            m_AdFailed = false;
            m_PreloadFailed = false;
            m_AdSuccess = false;
            if (!m_Listener.RefreshRequested) m_PreloadSuccess = false;
            m_IsCurrentlyProcessingAd = false;
        }

        private void OnCallbackReceived(AdStatusListener adService)
        {
            if(m_IsPreloadAction)
            {
                // A null Location becomes UNKNOWN, giving event names such as
                // ADCACHERESULT.<LOCATION>.<service>.<status>.
                string location = m_AdBeingProcessed.Location == null ? UNKNOWN_LOCATION : m_AdBeingProcessed.Location.ToUpper();
                string result = $"{CACHE_RESULT}.{location}.{adService.AdInfo.ServiceName}.{adService.Status}";
                var cacheTelemetry = new TelemetryEvent(result);                
                LandanoTelemetry.LogEvent(cacheTelemetry, true);
            }            

            // Stopped for every status before the switch, so no timer from this step is left
            // running.
            adService.StopAdvertisementTimer();
            // Built for every status but logged only for AD_CACHE_FAILED, after the error code is
            // added.
            var successEvent = AdvertisementTelemetry.GetTelemetryEvent(new AdTelemetryData(AD_REQUESTED, m_AdBeingProcessed, m_Listener.AdInfo.ServiceName, true));

            switch (adService.Status)
            {
                case AdStatusListener.eAdvertisementServiceStatus.AD_DISPLAYED:
                    // Audio stays muted while the ad plays; FinishAdCycle restores it unless in
                    // refresh mode.
                    AudioListener.volume = 0;
                    m_AdDuration = 0;
                    AdvertisementTelemetry.SaveAdCount(m_AdType);
                    LogTelemetry(AD_IMPRESSION, true);                    
                    break;
                case AdStatusListener.eAdvertisementServiceStatus.AD_DISPLAY_TIME_OUT:
                case AdStatusListener.eAdvertisementServiceStatus.AD_DISPLAY_FAILED:
                    AttemptNextAdEntry();
                    break;
                case AdStatusListener.eAdvertisementServiceStatus.AD_CACHE_TIME_OUT:
                    // Marked as failed here, because CacheFailed is not called on a timeout, so
                    // refresh subscribers get FAILED.
                    m_PreloadFailed = true;
                    AttemptNextAdEntry();
                    break;
                case AdStatusListener.eAdvertisementServiceStatus.AD_CACHE_FAILED:
                    successEvent.AddParameter(ERROR_CODE, AD_CACHE_FAILED);
                    AdvertisementTelemetry.LogEvent(successEvent);
                    AttemptNextAdEntry();
                    break;
                case AdStatusListener.eAdvertisementServiceStatus.AD_DISMISSED:
                    m_AdTimedAtComplete = AdUtils.GetUnixTimestamp();
                    // For example, readings of 1000 at the request and 1030 at dismissal give a
                    // duration of 30.
                    m_AdDuration = m_AdTimedAtComplete - m_AdTimeAtStart;
                    LogTelemetry(AD_COMPLETED);
                    FinishAdCycle();
                    break;
                case AdStatusListener.eAdvertisementServiceStatus.AD_CACHE_SUCCESS:
                    FinishAdCycle();
                    break;
            }
        }

        /// <summary>
        /// Logs three events: eventName itself, eventName joined with the service name
        /// (ADCOMPLETED.Foo for service Foo) carrying the duration, and eventName again with the
        /// duration.
        /// </summary>
        private void LogTelemetry(string eventName, bool trackPreviousService = false)
        {
            var averageCategory = AdvertisementTelemetry.GetTelemetryEvent(new AdTelemetryData(eventName, m_AdBeingProcessed, m_Listener.AdInfo.ServiceName));
            var perCategory = AdvertisementTelemetry.GetTelemetryEvent(new AdTelemetryData(eventName + "." + m_Listener.AdInfo.ServiceName, m_AdBeingProcessed, m_Listener.AdInfo.ServiceName, true, m_AdDuration.ToString()));
            var averagePerNetwork = AdvertisementTelemetry.GetTelemetryEvent(new AdTelemetryData(eventName, m_AdBeingProcessed, m_Listener.AdInfo.ServiceName, true, m_AdDuration.ToString()));

            if (trackPreviousService)
            {
                var previousNetwork = AdvertisementHelper.LastServedService;
                // An empty or missing previous service is reported as FIRST_IMPRESSION, and only
                // the third event carries it.
                if (string.IsNullOrEmpty(previousNetwork))
                    previousNetwork = FIRST_IMPRESSION;

                averagePerNetwork.AddParameter(PREVIOUS_NETWORK, previousNetwork);
            }
            
            AdvertisementTelemetry.LogEvent(averageCategory);
            AdvertisementTelemetry.LogEvent(perCategory);
            AdvertisementTelemetry.LogEvent(averagePerNetwork);
        }

        private void FinishAdCycle()
        {
            // Refresh mode keeps walking the list so every entry is cached; otherwise one success
            // ends the handler.
            if (m_Listener.RefreshRequested)
            {
                AttemptNextAdEntry();
            }
            else
            {
                AudioListener.volume = m_AudioListenerVolume;
                CleanUpHandler();
            }
        }
    }
}
