// Stand-in for the Chartboost SDK: keeps the cached locations, prints each call and raises the delegates on later frames (no network).
// A shown ad is on the screen (ChartboostAd); a click on it is held: didPauseClickForConfirmation, then on didPassAgeGate(true) the
// click goes through (didClickInterstitial, the ad's link opens, the ad is dismissed); a failed gate drops it and the ad plays on.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		readonly string m_Name;

		CBLocation(string name) { m_Name = name; }

		public static CBLocation locationFromName(string name) { return new CBLocation(name); }

		public override string ToString() { return m_Name; }
	}

	public enum CBImpressionError { Internal }

	public static class CBExternal
	{
		internal static string AppId, AppSignature, GameObjectName;

		public static void initWithAppId(string appId, string appSignature)
		{
			AppId = appId;
			AppSignature = appSignature;
			SdkCallbacks.Log("Chartboost", "initWithAppId " + appId);
			SdkCallbacks.Later(1, Chartboost.Initialized);
		}

		public static void setGameObjectName(string name)
		{
			GameObjectName = name;
		}
	}

	public class Chartboost : MonoBehaviour
	{
		static readonly HashSet<string> s_Interstitials = new HashSet<string>();
		static readonly HashSet<string> s_RewardedVideos = new HashSet<string>();
		static bool s_AutoCache = true;
		static Action s_PausedClick;

		public static event Action<bool> didInitialize;
		public static event Action<CBLocation> didCacheInterstitial, didClickInterstitial, didCloseInterstitial, didDismissInterstitial;
		public static event Action<CBLocation> didCacheRewardedVideo, didClickRewardedVideo, didCloseRewardedVideo, didDismissRewardedVideo;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial, didFailToLoadRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		public static event Action<CBLocation> willDisplayVideo;
		public static event Action didPauseClickForConfirmation;
		public static event Func<CBLocation, bool> shouldDisplayInterstitial, shouldDisplayRewardedVideo;

		internal static void Initialized()
		{
			Raise(didInitialize, true);
		}

		static void Raise<T>(Action<T> handler, T value)
		{
			if (handler != null) handler(value);
		}

		public static void setAutoCacheAds(bool autoCache)
		{
			s_AutoCache = autoCache;
			SdkCallbacks.Log("Chartboost", "setAutoCacheAds " + autoCache);
		}

		public static void didPassAgeGate(bool pass)
		{
			SdkCallbacks.Log("Chartboost", "didPassAgeGate " + pass);
			if (pass && s_PausedClick != null)
			{
				s_PausedClick();
			}
			s_PausedClick = null;
		}

		public static bool hasInterstitial(CBLocation location) { return s_Interstitials.Contains(location.ToString()); }

		public static bool hasRewardedVideo(CBLocation location) { return s_RewardedVideos.Contains(location.ToString()); }

		public static void cacheInterstitial(CBLocation location)
		{
			SdkCallbacks.Log("Chartboost", "cacheInterstitial " + location);
			SdkCallbacks.Later(1, () => { s_Interstitials.Add(location.ToString()); Raise(didCacheInterstitial, location); });
		}

		public static void cacheRewardedVideo(CBLocation location)
		{
			SdkCallbacks.Log("Chartboost", "cacheRewardedVideo " + location);
			SdkCallbacks.Later(1, () => { s_RewardedVideos.Add(location.ToString()); Raise(didCacheRewardedVideo, location); });
		}

		public static void showInterstitial(CBLocation location)
		{
			SdkCallbacks.Log("Chartboost", "showInterstitial " + location);
			SdkCallbacks.Later(1, () =>
			{
				s_Interstitials.Remove(location.ToString());
				if (shouldDisplayInterstitial == null || shouldDisplayInterstitial(location))
				{
					ShowAd("interstitial", location, false);
				}
			});
		}

		public static void showRewardedVideo(CBLocation location)
		{
			SdkCallbacks.Log("Chartboost", "showRewardedVideo " + location);
			SdkCallbacks.Later(1, () =>
			{
				s_RewardedVideos.Remove(location.ToString());
				if (shouldDisplayRewardedVideo == null || shouldDisplayRewardedVideo(location))
				{
					ShowAd("rewarded video", location, true);
				}
			});
		}

		static void ShowAd(string kind, CBLocation location, bool rewarded)
		{
			bool clicked = false;
			Action close = null;
			close = SdkCallbacks.ShowAd("Chartboost", kind + " " + location, () =>
			{
				s_PausedClick = () =>
				{
					Raise(rewarded ? didClickRewardedVideo : didClickInterstitial, location);
					SdkCallbacks.Log("Chartboost", "opens the link of the " + kind + " " + location);
					clicked = true;
					close();
				};
				if (didPauseClickForConfirmation != null) didPauseClickForConfirmation();
			}, () =>
			{
				if (!clicked)
				{
					if (rewarded && didCompleteRewardedVideo != null) didCompleteRewardedVideo(location, 1);
					Raise(rewarded ? didCloseRewardedVideo : didCloseInterstitial, location);
				}
				Raise(rewarded ? didDismissRewardedVideo : didDismissInterstitial, location);
			}, () => s_PausedClick != null);
		}
	}
}
