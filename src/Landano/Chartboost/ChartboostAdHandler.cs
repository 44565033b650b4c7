/*
 * Turns Chartboost SDK callbacks into the shared ad handler flow. It asks the SDK to cache or show
 * interstitials and rewarded videos. While an ad shows, it pauses the game and turns off touch
 * handling and the Android back button, then restores them on close or click. Listener statuses
 * and reward success or failure are sent from the callbacks. Static flags carry display,
 * completion and close state between callbacks and are used to ignore dismissals that come from
 * the age gate rather than an ad. SDK events are subscribed in OnEnable and removed in OnDisable.
 */
namespace Landano.Chartboost
{
    using System;
    using TelraTia.Telemetry;
    using ChartboostSDK;
    using Advertisements;
    using System.Collections.Generic;
using Advertisements.Services;

    public class ChartboostAdHandler : AdHandler
    {
		/// <summary>
		/// Set on close or click and consumed by OnAdDismissed, which sends AD_DISMISSED only while
		/// it is true.
		/// </summary>
		static bool m_DidClickCloseAd;

        static bool m_HasCompletedRewardVideo;
        static bool m_HasDisplayedRewardVideo;
        /// <summary>
        /// Static so CBWrapper and the age gate can read it; it is set when a non-rewarded ad is
        /// displayed.
        /// </summary>
        static bool m_HasDisplayedNonRewardedAd = false;

        /// <summary>
        /// Set when an ad is displayed. Once set, cache callbacks on this instance return early.
        /// </summary>
        bool m_DidDisplayAd;
        
        public static bool HasDisplayedNonRewardedAd {
            get {
                return m_HasDisplayedNonRewardedAd;
            }
        }

        /// <summary>
		/// Triggered when ad window closes and app is resumed; used when 
		/// we need to do additional things on unpause.
		/// </summary>
		public static event Action CustomUnPauseAction;

        /// <summary>
        /// Public so the age gate can pause the game again after its popup closes.
        /// </summary>
        public static void OnUnityPause()
        {
            SingletonComponent<TouchManager>.Instance.IsHandlingTouches = false;
            PauseManager.Instance.Pause();
            SingletonComponent<FlowManager>.Instance.IsAndroidBackButtonEnabled = false;
        }

        /// <summary>
        /// Undoes OnUnityPause and runs CustomUnPauseAction before the back button is turned back
        /// on.
        /// </summary>
        static void OnUnityUnpause()
        {
            SingletonComponent<TouchManager>.Instance.IsHandlingTouches = true;
            PauseManager.Instance.Resume();
            
            if( CustomUnPauseAction != null ){
				CustomUnPauseAction();
			}

            SingletonComponent<FlowManager>.Instance.IsAndroidBackButtonEnabled = true;
        }

        /// <summary>
        /// Rewarded videos are shown directly. An interstitial that is not cached only starts
        /// caching, and OnDidCacheInterstitial then shows it when this is not a preload.
        /// </summary>
        protected override void CallService()
        {
            base.CallService();
            CBLocation location = CBLocation.locationFromName(m_AdBeingProcessed.Id);
            if (m_AdType == AdConfig.AdType.Reward)
            {
                Chartboost.showRewardedVideo(location);
            }
            else
            {
                if (Chartboost.hasInterstitial(location))
                {
                    Chartboost.showInterstitial(location);
                }
                else
                {
                    Chartboost.cacheInterstitial(location);
                }
            }
        }

        /// <summary>
        /// If the ad is already cached, success is reported at once; otherwise the result arrives
        /// through OnDidCacheInterstitial or OnDidFailToLoadInterstitial.
        /// </summary>
        protected override void LoadInterstitialAd(string id)
        {
            base.LoadInterstitialAd(id);
            CBLocation location = CBLocation.locationFromName(id);
            if (!Chartboost.hasInterstitial(location))
            {
                Chartboost.cacheInterstitial(location);
            }
            else
            {
                CacheSuccess(string.Empty);
            }
        }

        /// <summary>
        /// Same pattern as interstitials; a fresh cache result arrives through
        /// OnDidCacheRewardedVideo or OnDidFailToLoadRewardedVideo.
        /// </summary>
        protected override void LoadRewardedAd(string id)
        {
            base.LoadRewardedAd(id);
            CBLocation location = CBLocation.locationFromName(id);
            if (!Chartboost.hasRewardedVideo(location))
            {
                Chartboost.cacheRewardedVideo(location);
            }
            else
            {
                CacheSuccess(string.Empty);
            }
        }

        /// <summary>
        /// Each subscription here has a matching removal in OnDisable, so keep both lists in step
        /// when adding events.
        /// </summary>
        void OnEnable()
        {
            Chartboost.didDismissInterstitial += OnDidDismissInterstitial;
            Chartboost.didClickInterstitial += OnDidClickInterstitial;
            Chartboost.didCacheInterstitial += OnDidCacheInterstitial;
            Chartboost.didFailToLoadInterstitial += OnDidFailToLoadInterstitial;
            Chartboost.didPauseClickForConfirmation += OnDidPauseClickForConfirmation;
            Chartboost.didCloseInterstitial += OnDidCloseInterstitial;
            
            Chartboost.shouldDisplayInterstitial += OnShouldDisplayInterstitial;

            Chartboost.didDismissRewardedVideo += OnDidDismissRewardedVideo;
            Chartboost.didClickRewardedVideo += OnDidClickRewardedVideo;
            Chartboost.didCacheRewardedVideo += OnDidCacheRewardedVideo;
            Chartboost.didFailToLoadRewardedVideo += OnDidFailToLoadRewardedVideo;
            Chartboost.didCloseRewardedVideo += OnDidCloseRewardedVideo;
            Chartboost.didCompleteRewardedVideo += OnDidCompleteRewardedVideo;
            Chartboost.shouldDisplayRewardedVideo += OnShouldDisplayRewardedVideo;

            //new video delegate callback
            Chartboost.willDisplayVideo += OnWillDisplayVideo;
        }

        void OnDisable()
        {
            Chartboost.didDismissInterstitial -= OnDidDismissInterstitial;
            Chartboost.didClickInterstitial -= OnDidClickInterstitial;
            Chartboost.didFailToLoadInterstitial -= OnDidFailToLoadInterstitial;
            Chartboost.didCacheInterstitial -= OnDidCacheInterstitial;
            Chartboost.didPauseClickForConfirmation -= OnDidPauseClickForConfirmation;
            Chartboost.didCloseInterstitial -= OnDidCloseInterstitial;
            Chartboost.shouldDisplayInterstitial -= OnShouldDisplayInterstitial;
            Chartboost.didDismissRewardedVideo -= OnDidDismissRewardedVideo;
            Chartboost.didClickRewardedVideo -= OnDidClickRewardedVideo;
            Chartboost.didCacheRewardedVideo -= OnDidCacheRewardedVideo;
            Chartboost.didFailToLoadRewardedVideo -= OnDidFailToLoadRewardedVideo;
            Chartboost.didCloseRewardedVideo -= OnDidCloseRewardedVideo;
            Chartboost.didCompleteRewardedVideo -= OnDidCompleteRewardedVideo;
            Chartboost.shouldDisplayRewardedVideo -= OnShouldDisplayRewardedVideo;
            
            //new video delegate callback
            Chartboost.willDisplayVideo -= OnWillDisplayVideo;
        }

        void OnDidCloseInterstitial(CBLocation location)
        {
            OnAdClosed ();
        }

        /// <summary>
        /// Rewarded ads take the reward display path; any other ad type only marks a non-rewarded
        /// ad as shown.
        /// </summary>
        void OnWillDisplayVideo(CBLocation obj)
        {
            if (m_AdType == AdConfig.AdType.Reward)
            {
                OnDidDisplayRewardedVideo(obj);
            }
            else
            {
                m_HasDisplayedNonRewardedAd = true;
            }
        }

        /// <summary>
        /// Clears the non-rewarded flag first; for the interstitial type, OnDidDisplayInterstitial
        /// sets it again and pauses the game. Returning true lets the SDK show the ad.
        /// </summary>
        bool OnShouldDisplayInterstitial(CBLocation location) {
			m_HasDisplayedNonRewardedAd = false;

            if (m_AdType == AdConfig.AdType.Interstitial)
            {
                OnDidDisplayInterstitial(location);
            }

            return true;
        }

        /// <summary>
        /// Clears the displayed flag, which OnDidDisplayRewardedVideo then sets again while pausing
        /// the game and reporting AD_DISPLAYED.
        /// </summary>
        bool OnShouldDisplayRewardedVideo(CBLocation location)
        {
            m_HasDisplayedRewardVideo = false;
            OnDidDisplayRewardedVideo(location);
            
            return true;
        }

        /// <summary>
        /// In a preload, the cache is reported as success. Otherwise the cache came from
        /// CallService, so the handler unsubscribes and shows the ad at once. The subscription
        /// comes back only on the next OnEnable.
        /// </summary>
        void OnDidCacheInterstitial(CBLocation location)
        {
            if (m_DidDisplayAd)
            {
                return;
            }

            if (m_IsPreloadAction)
            {
                CacheSuccess(string.Empty);
            }
            else
            {
                Chartboost.didCacheInterstitial -= OnDidCacheInterstitial;
                Chartboost.showInterstitial(location);
            }
        }

        /// <summary>
        /// Marks failure, reports the cache failure and logs an AnnouncementError event with the
        /// location and error.
        /// </summary>
        void OnDidFailToLoadInterstitial(CBLocation location, CBImpressionError error) {
			m_AdFailed = true;
            CacheFailed(string.Empty);
            LogTelemetry("AnnouncementError", location, error);
        }

        /// <summary>
        /// A click counts as success: the game resumes and AD_DISMISSED is sent directly.
        /// m_DidClickCloseAd is set and cleared within this call.
        /// </summary>
        void OnDidClickInterstitial(CBLocation location) {
			LogTelemetry("AnnouncementTapped", location);
			m_DidClickCloseAd = true;

			OnUnityUnpause();

			m_AdSuccess = true;
			m_DidClickCloseAd = false;
			m_Listener.SendServiceStatus (AdStatusListener.eAdvertisementServiceStatus.AD_DISMISSED);
		}
        
		/// <summary>
		/// Only a dismissal that follows a displayed non-rewarded ad resumes the game. The flag is
		/// cleared first, so a repeated dismiss is ignored.
		/// </summary>
		void OnDidDismissInterstitial (CBLocation location) {
			if (m_HasDisplayedNonRewardedAd) {
				m_HasDisplayedNonRewardedAd = false;
				OnUnityUnpause ();
				OnAdDismissed ();
			} else {
				//Ignore dismissal, caused by age gate 'native' positive button dismissal
			}
		}

        /// <summary>
        /// Pauses the game and sets the non-rewarded flag that OnDidDismissInterstitial and the age
        /// gate read.
        /// </summary>
        void OnDidDisplayInterstitial(CBLocation location) {
            m_DidDisplayAd = true;
            OnUnityPause();
			m_HasDisplayedNonRewardedAd = true;
			LogTelemetry("AnnouncementServed", location);
			m_Listener.SendServiceStatus (AdStatusListener.eAdvertisementServiceStatus.AD_DISPLAYED);
        }

        /// <summary>
        /// Entries with UseAgeGate open the age gate popup; all others report the gate as passed at
        /// once.
        /// </summary>
        void OnDidPauseClickForConfirmation()
        {
            m_Listener.SendServiceStatus(AdStatusListener.eAdvertisementServiceStatus.AD_PAUSED);

            if (m_AdBeingProcessed.UseAgeGate) {
                CBWrapper.ShowAgeGate();
            } else {
                Chartboost.didPassAgeGate(true);
            }
        }

        /// <summary>
        /// Resets completion so that only a didCompleteRewardedVideo after this display counts
        /// toward the reward.
        /// </summary>
        void OnDidDisplayRewardedVideo(CBLocation location)
        {
            m_DidDisplayAd = true;
            OnUnityPause();
            m_HasCompletedRewardVideo = false;
            m_HasDisplayedRewardVideo = true;
            m_Listener.SendServiceStatus(AdStatusListener.eAdvertisementServiceStatus.AD_DISPLAYED);
        }

        /// <summary>
        /// The reward result depends on whether OnDidCompleteRewardedVideo ran between display and
        /// dismissal. For example, display, complete, dismiss gives REWARD_SUCCESS, while display
        /// then dismiss gives REWARD_FAILED. Both flags are then cleared, so a second dismiss is
        /// ignored.
        /// </summary>
        void OnDidDismissRewardedVideo(CBLocation location)
        {
            if (m_HasDisplayedRewardVideo)
            {
                OnAdDismissed();
                OnUnityUnpause();

                if (!m_HasCompletedRewardVideo)
                {
                    HandleRewardResult(AdRewardInfo.eRewardResult.REWARD_FAILED);
                }
                else
                {
                    HandleRewardResult(AdRewardInfo.eRewardResult.REWARD_SUCCESS);
                }
            
                m_HasDisplayedRewardVideo = false;
                m_HasCompletedRewardVideo = false;
            }
            else
            {
                //Ignore dismissal, caused by age gate 'native' positive button dismissal
            }
        }

        /// <summary>
        /// Sets the close flag so that a later dismissal sends AD_DISMISSED.
        /// </summary>
        void OnDidClickRewardedVideo(CBLocation location)
        {
            m_DidClickCloseAd = true;
            OnUnityUnpause();
        }

        /// <summary>
        /// Unlike interstitials, a non-preload cache does not show the video here.
        /// </summary>
        void OnDidCacheRewardedVideo(CBLocation location)
        {
            if (m_DidDisplayAd)
            {
                return;
            }

            if (m_IsPreloadAction)
            {
                CacheSuccess(string.Empty);
            }
        }

        /// <summary>
        /// Clears both reward flags so a later dismissal is ignored and grants no reward.
        /// </summary>
        void OnDidFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
        {
			m_AdFailed = true;
			m_HasDisplayedRewardVideo = false;
			m_HasCompletedRewardVideo = false;
			CacheFailed(string.Empty);
        }

        void OnDidCloseRewardedVideo(CBLocation location)
        {
            OnAdClosed ();
        }

        /// <summary>
        /// The reward amount is ignored; only completion is recorded.
        /// </summary>
        void OnDidCompleteRewardedVideo(CBLocation location, int reward)
        {
            m_HasCompletedRewardVideo = true;
        }

		/// <summary>
		/// Sends a LandanoTelemetry event with the location's string form under "location".
		/// </summary>
		static void LogTelemetry(string name, ChartboostSDK.CBLocation location)
		{
			var dictionary = new Dictionary<string, string>();
			dictionary ["location"] = location.ToString ();

            LandanoTelemetry.LogEvent(name, dictionary, false);
        }

		static void LogTelemetry(string name, ChartboostSDK.CBLocation location, CBImpressionError error)
		{
			var dictionary = new Dictionary<string, string>();
			dictionary ["location"] = location.ToString ();
			dictionary ["error"] = error.ToString ();
			LandanoTelemetry.LogEvent(name, dictionary, false);
		}

        /// <summary>
        /// Sends AD_DISMISSED at most once per close or click, because the flag is cleared before
        /// sending.
        /// </summary>
        void OnAdDismissed() {
            if (m_DidClickCloseAd) {
                m_DidClickCloseAd = false;
                m_AdSuccess = true;
                m_Listener.SendServiceStatus (AdStatusListener.eAdvertisementServiceStatus.AD_DISMISSED);
            }
        }

        /// <summary>
        /// Resumes the game and runs the dismissal path unless AD_DISMISSED was already sent, then
        /// reports AD_CLOSED_BY_USER last.
        /// </summary>
        void OnAdClosed() {
            OnUnityUnpause();
            m_DidClickCloseAd = true;

            if(m_Listener.Status != AdStatusListener.eAdvertisementServiceStatus.AD_DISMISSED) {
                OnAdDismissed ();
            }

            m_Listener.SendServiceStatus (AdStatusListener.eAdvertisementServiceStatus.AD_CLOSED_BY_USER);
        }
    }
}
