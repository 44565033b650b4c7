/*
 * Loads and shows AppLovin rewarded and interstitial ads for the shared ad handler base through
 * the static AppLovin API. The SDK sends string events back to this GameObject, and they become
 * cache, display and reward status updates. A reward approval is paid out only when the ad is
 * hidden.
 */
using TelraTia.DevTools;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace Landano.AppLovin
{
    using Advertisements;
    using Advertisements.Services;
    
    public class AppLovinAdHandler : AdHandler
    {
        const string DISPLAYED = "DISPLAYED";
        const string LOADFAILED = "LOADFAILED";
        const string REWARDAPPROVED = "REWARDAPPROVED";
        const string HIDDENREWARDED = "HIDDENREWARDED";
        const string HIDDENINTER = "HIDDENINTER";
        const string LOADEDREWARDED = "LOADEDREWARDED";
        const string LOADEDINTER = "LOADEDINTER";
        const string LOADREWARDEDFAILED = "LOADREWARDEDFAILED";
        const string REWARDREJECTED = "REWARDREJECTED";

        /// <summary>
        /// Carries a reward approval from the approval event to the later hide event.
        /// </summary>
        bool m_RewardGiven;

        public AppLovinAdHandler() : base() { }

        protected override void CallService()
        {
            base.CallService();
            // A null or empty ad id shows the default placement; otherwise the id is used as the
            // zone.
            if (m_AdType == AdConfig.AdType.Reward)
            {
                if(string.IsNullOrEmpty(m_AdBeingProcessed.Id))
                    global::AppLovin.ShowRewardedInterstitial();
                else
                    global::AppLovin.ShowRewardedInterstitialForZoneId(m_AdBeingProcessed.Id);
            }
            else
            {
                if(string.IsNullOrEmpty(m_AdBeingProcessed.Id))
                    global::AppLovin.ShowInterstitial();
                else
                    global::AppLovin.ShowInterstitialForZoneId(m_AdBeingProcessed.Id);
            }
        }

        protected override void PreLoadAdService(string id)
        {
            // Empty ids become null, the same way the wrapper treats them in its readiness checks.
            if (string.IsNullOrEmpty(id))
                id = null;

            base.PreLoadAdService(id);
        }

        protected override void LoadInterstitialAd(string id)
        {
            base.LoadInterstitialAd(id);

            // If an ad is already preloaded, success is reported at once; otherwise the result
            // arrives later as an SDK event.
            if (!global::AppLovin.HasPreloadedInterstitial(id))
                global::AppLovin.PreloadInterstitial(id);
            else
                CacheSuccess(string.Empty);
        }

        protected override void LoadRewardedAd(string id)
        {
            base.LoadRewardedAd(id);

            if (!global::AppLovin.IsIncentInterstitialReady(id))
                global::AppLovin.LoadRewardedInterstitial(id);
            else
                CacheSuccess(string.Empty);
        }

        void OnEnable()
        {
            // The SDK is given this GameObject's name as its listener.
            global::AppLovin.SetUnityAdListener(gameObject.name);
        }

        void OnDisable()
        {
        }

        void onAppLovinEventReceived(string anEvent)
        {
            // LOADFAILED and DISPLAYED match by substring and the rest by exact equality.
            // LOADREWARDEDFAILED contains neither string, so it reaches its own branch.
            if(anEvent.Contains(LOADFAILED))
            {
                m_AdFailed = true;
                CacheFailed(string.Empty);
            }
            else if(anEvent.Contains(DISPLAYED))
            {
                m_Listener.SendServiceStatus(AdStatusListener.eAdvertisementServiceStatus.AD_DISPLAYED);
            }
            else if(anEvent.Equals(REWARDAPPROVED))
            {
                // Reward approved, wait for the ad to be hidden to give reward
                m_RewardGiven = true;
                m_Listener.SendServiceStatus(AdStatusListener.eAdvertisementServiceStatus.AD_REWARD_RECEIVED);
            }
            else if (anEvent.Equals(HIDDENREWARDED) || anEvent.Equals(HIDDENINTER))
            {
                // Handle Reward only when the ad is hidden
                if (m_RewardGiven)
                {
                    // The flag is cleared after payout so a later hide does not pay again.
                    HandleRewardResult(AdRewardInfo.eRewardResult.REWARD_SUCCESS);
                    m_RewardGiven = false;
                }

                m_AdSuccess = true;
                m_Listener.SendServiceStatus(AdStatusListener.eAdvertisementServiceStatus.AD_DISMISSED);
            }
            else if(anEvent.Equals(LOADEDREWARDED))
            {
                CacheSuccess(string.Empty);
            }
            else if(anEvent.Equals(LOADEDINTER))
            {
                // Interstitial loads count only during a preload action.
                if(m_IsPreloadAction)
                    CacheSuccess(string.Empty);
            }
            else if (anEvent.Equals(LOADREWARDEDFAILED))
            {
                CacheFailed(string.Empty);
            }
            else if(anEvent.Equals(REWARDREJECTED))
            {
                // Rejection reports a failed reward and a display failure, and leaves
                // m_RewardGiven unchanged.
                HandleRewardResult(AdRewardInfo.eRewardResult.REWARD_FAILED);
                m_AdFailed = true;
                m_Listener.SendServiceStatus(AdStatusListener.eAdvertisementServiceStatus.AD_DISPLAY_FAILED);
            }
        }
    }
}
