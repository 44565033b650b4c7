using UnityEngine;
using Landano.Advertisements;
using Landano.Advertisements.Services;

namespace Landano.Vungle
{
    /// <summary>
    /// This class can be used to show a Vungle ad.
    /// </summary>
    public class VungleAdHandler : AdHandler
    {
        /// <summary>
        /// Set when playback begins. Once true, ad-ready callbacks are ignored, and nothing here
        /// sets it back to false.
        /// </summary>
        private bool 	m_AdStarted;

        // --------------------------------------------------
        // PUBLIC
        // --------------------------------------------------
        public VungleAdHandler() : base() {}

        // --------------------------------------------------
        // PROTECTED
        // --------------------------------------------------
        protected override void CallService()
        {
            base.CallService();
            // If the placement is already cached, it plays at once. Otherwise a load is requested,
            // and onVungleAdReady decides whether to play or only report the cache.
            if(global::Vungle.isAdvertAvailable(m_AdBeingProcessed.Id))
            {
                global::Vungle.playAd(m_AdBeingProcessed.Id);
            }
            else
            {
                global::Vungle.loadAd(m_AdBeingProcessed.Id);
            }
        }

        protected override void LoadInterstitialAd(string id)
        {
            base.LoadInterstitialAd(id);
            if (!global::Vungle.isAdvertAvailable(id))
            {
                global::Vungle.loadAd(id);
            }
            else
            {
                // Already cached, so success is reported right away and no new load is started.
                CacheSuccess(string.Empty);
            }
        }

        protected override void LoadRewardedAd(string id)
        {
            base.LoadRewardedAd(id);
            // Rewarded ads use the same per-placement availability check and load call as
            // interstitials.
            LoadInterstitialAd(id);
        }

        // --------------------------------------------------
        // PRIVATE
        // --------------------------------------------------
        /// <summary>
        /// All your audio must stop on application pause.
        /// </summary>
        /// <param name="pauseStatus">If set to <c>true</c> pause status.</param>
        protected void OnApplicationPause(bool pauseStatus)
        {
            // Forwards app pause and resume to the SDK so ad playback follows the app state.
            if (pauseStatus)
            {
                global::Vungle.onPause();
            }
            else
            {
                global::Vungle.onResume();
            }
        }

        /// <summary>
        /// OnEnable is called when the script is loaded.
        /// </summary>
        void OnEnable()
        {
            // Each subscription here must have a matching removal in OnDisable. Otherwise the
            // SDK's events keep calling this handler after it is disabled.
            global::Vungle.OnPlayAdEvent += onPlayAdEvent;
            global::Vungle.onAdFinishedEvent += onAdFinishedEvent;
            global::Vungle.onAdStartedEvent += onAdStartedEvent;
            global::Vungle.onLogEvent += onLogEvent;
            global::Vungle.adPlayableEvent += onVungleAdReady;
            global::Vungle.OnAdFailedEvent += onAdFailedEvent;
        }

        /// <summary>
        /// OnDisable is called when the script will be not used.
        /// </summary>
        void OnDisable()
        {
            global::Vungle.OnPlayAdEvent -= onPlayAdEvent;
            global::Vungle.onAdFinishedEvent -= onAdFinishedEvent;
            global::Vungle.onAdStartedEvent -= onAdStartedEvent;
            global::Vungle.onLogEvent -= onLogEvent;
            global::Vungle.adPlayableEvent -= onVungleAdReady;
            global::Vungle.OnAdFailedEvent -= onAdFailedEvent;
        }

        /// <summary>
        /// Event handler for when an ad playback is intended to start.
        /// </summary>
        /// <param name="placementID">Placement Id or the Ad played.</param>
        void onPlayAdEvent(string placementID)
        {
            m_AdStarted = true;
            m_Listener.SendServiceStatus(AdStatusListener.eAdvertisementServiceStatus.AD_DISPLAYED);
        }

        /// <summary>
        /// Event handler for when an ad playback has started.
        /// </summary>
        /// <param name="placementID">Placement Id or the Ad Started.</param>
        void onAdStartedEvent(string placementID)
        {
            m_Listener.SendServiceStatus(AdStatusListener.eAdvertisementServiceStatus.AD_PLAYING);
        }

        /// <summary>
        /// Event handler for log events from Vungle Plugin.
        /// </summary>
        /// <param name="eventMessage">Event message from plugin.</param>
        void onLogEvent(string eventMessage)
        {
        }

        /// <summary>
        /// Event handler for ad playback completion.
        /// This informs you if the video was viewed till its completion.
        /// If yes, you can reward the player for watching the whole thing.
        /// </summary>
        /// <param name="placementID">Placement Id or the Ad finished.</param>
        /// <param name="eventArgs">Event arguments received.</param>
        void onAdFinishedEvent(string placementID, AdFinishedEventArgs eventArgs)
        {
            
            // A reward is settled only for rewarded ads whose placement matches the one being
            // processed. Any other finish still reports a dismissal below.
            if(m_AdType == AdConfig.AdType.Reward && m_AdBeingProcessed.Id == placementID)
            {
                if (eventArgs.IsCompletedView)
                {
                    HandleRewardResult(AdRewardInfo.eRewardResult.REWARD_SUCCESS);
                }
                else
                {
                    HandleRewardResult(AdRewardInfo.eRewardResult.REWARD_FAILED);
                }
            }
            // Marked successful and reported as dismissed whether or not the view was completed.
            m_AdSuccess = true;
            m_Listener.SendServiceStatus(AdStatusListener.eAdvertisementServiceStatus.AD_DISMISSED);
        }

        /// <summary>
        /// Event handler for when Vungle Ad is ready
        /// </summary>
        /// <param name="placementID">PlacementID of Ad</param>
        /// <param name="playable">If true, ad is loaded and ready to play, if false, failed to load</param>
        void onVungleAdReady(string placementID, bool playable)
        {
            // Ready notifications that arrive after playback has started are ignored, so the ad is
            // not played or cached a second time.
            if(!m_AdStarted)
            {
                if (playable)
                {
                    // An interstitial requested for display, not as a preload, plays as soon as it
                    // is ready. Preloads and rewarded ads only report that the cache succeeded.
                    if(m_AdType == AdConfig.AdType.Interstitial && !m_IsPreloadAction)
                    {
                        global::Vungle.playAd(m_AdBeingProcessed.Id);
                    }
                    else
                    {
                        CacheSuccess(string.Empty);
                    }
                }
                else
                {
                    // A false playable flag means the load failed, so the placement is included in
                    // the failure message.
                    CacheFailed(" placement: " + placementID);
                }
            }
        }

        void onAdFailedEvent(string placementID, string reason)
        {
            // For rewarded ads, the reward is settled as failed before the display failure is
            // reported.
            if (m_AdType == AdConfig.AdType.Reward)
            {
                HandleRewardResult(AdRewardInfo.eRewardResult.REWARD_FAILED);
            }
            m_AdFailed = true;
            m_Listener.SendServiceStatus(AdStatusListener.eAdvertisementServiceStatus.AD_DISPLAY_FAILED);
        }
    }
}
