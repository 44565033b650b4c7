// Stand-in for the Chartboost SDK: keeps the cached locations, prints each call and raises the delegates on later frames (no network).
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
		const int ShowFrames = 3;

		static readonly HashSet<string> s_Interstitials = new HashSet<string>();
		static readonly HashSet<string> s_RewardedVideos = new HashSet<string>();
		static bool s_AutoCache = true;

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
				if (shouldDisplayInterstitial != null && !shouldDisplayInterstitial(location))
				{
					return;
				}
				SdkCallbacks.Log("Chartboost", "interstitial displayed " + location);
				SdkCallbacks.Later(ShowFrames, () =>
				{
					SdkCallbacks.Log("Chartboost", "interstitial closed " + location);
					Raise(didCloseInterstitial, location);
					Raise(didDismissInterstitial, location);
				});
			});
		}

		public static void showRewardedVideo(CBLocation location)
		{
			SdkCallbacks.Log("Chartboost", "showRewardedVideo " + location);
			SdkCallbacks.Later(1, () =>
			{
				s_RewardedVideos.Remove(location.ToString());
				if (shouldDisplayRewardedVideo != null && !shouldDisplayRewardedVideo(location))
				{
					return;
				}
				SdkCallbacks.Log("Chartboost", "rewarded video displayed " + location);
				SdkCallbacks.Later(ShowFrames, () =>
				{
					SdkCallbacks.Log("Chartboost", "rewarded video completed and closed " + location);
					if (didCompleteRewardedVideo != null) didCompleteRewardedVideo(location, 1);
					Raise(didCloseRewardedVideo, location);
					Raise(didDismissRewardedVideo, location);
				});
			});
		}
	}
}
