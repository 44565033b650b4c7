/*
 * Receives the age gate popup's result and passes it to the Chartboost SDK. The gate counts as
 * passed only when the action is "SUCCESS" and the internet is reachable. When the gate is passed
 * offline, the SDK is told it failed and the wrapper's HasNoInternet event is raised. After that,
 * the game is paused again if a non-rewarded ad has been displayed.
 */
using System;
using ChartboostSDK;
using UnityEngine;
using Landano.Advertisements;
using Landano.Advertisements.Configurations;

namespace Landano.Chartboost
{
    public class ChartboostAgeGate : MonoBehaviour
    {
        void OnAgeGateClosed(string action) {
            AdConfig.AdEntry refAd = AdConfig.AdEntry.Empty;

			CBWrapper reference = AdvertisementHelper.GetAdWrapper<CBWrapper>();
			if (reference != null) {
				refAd = Array.Find (reference.Configuration.Locations, (AdConfig.AdEntry ad) => ad.Location.Contains (AdvertisementHelper.LocationBeingShown));
			}

            if (action == "SUCCESS") {
                if (LandanoInternetReachability.Instance.IsInternetReachable) {
                    ChartboostSDK.Chartboost.didPassAgeGate(true);
                } else {
                    ChartboostSDK.Chartboost.didPassAgeGate(false);
                    
                    CBWrapper.PopHasNoInternet();
                    
                }
            } else {
                ChartboostSDK.Chartboost.didPassAgeGate(false);
            }

            if (CBWrapper.HasDisplayedNonRewardedAd) {
                ChartboostAdHandler.OnUnityPause();
            }
        }
    }
}
