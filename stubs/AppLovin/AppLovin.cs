// Stand-in for the AppLovin SDK: keeps the loaded zones, prints each call and sends the SDK's event strings to the listener object on later frames (no network).
// A shown ad is on the screen (AppLovinAd); a click on it sends CLICKED.
using System.Collections.Generic;
using UnityEngine;

public static class AppLovin
{
	static readonly HashSet<string> s_Interstitials = new HashSet<string>();
	static readonly HashSet<string> s_Rewarded = new HashSet<string>();
	static string s_SdkKey, s_Listener;

	public static void SetSdkKey(string key)
	{
		s_SdkKey = key;
		SdkCallbacks.Log("AppLovin", "SetSdkKey " + key);
	}

	public static void InitializeSdk()
	{
		SdkCallbacks.Log("AppLovin", "InitializeSdk");
	}

	public static void SetUnityAdListener(string gameObjectName)
	{
		s_Listener = gameObjectName;
	}

	public static bool HasPreloadedInterstitial(string zoneId) { return s_Interstitials.Contains(zoneId ?? ""); }

	public static bool IsIncentInterstitialReady(string zoneId) { return s_Rewarded.Contains(zoneId ?? ""); }

	public static void PreloadInterstitial(string zoneId)
	{
		SdkCallbacks.Log("AppLovin", "PreloadInterstitial " + zoneId);
		SdkCallbacks.Later(1, () => { s_Interstitials.Add(zoneId ?? ""); Send("LOADEDINTER"); });
	}

	public static void LoadRewardedInterstitial(string zoneId)
	{
		SdkCallbacks.Log("AppLovin", "LoadRewardedInterstitial " + zoneId);
		SdkCallbacks.Later(1, () => { s_Rewarded.Add(zoneId ?? ""); Send("LOADEDREWARDED"); });
	}

	public static void ShowInterstitial() { ShowInterstitialForZoneId(null); }

	public static void ShowInterstitialForZoneId(string zoneId)
	{
		SdkCallbacks.Log("AppLovin", "ShowInterstitial " + zoneId);
		s_Interstitials.Remove(zoneId ?? "");
		SdkCallbacks.Later(1, () =>
		{
			Send("DISPLAYEDINTER");
			SdkCallbacks.ShowAd("AppLovin", "interstitial " + zoneId, () => Send("CLICKED"), () => Send("HIDDENINTER"));
		});
	}

	public static void ShowRewardedInterstitial() { ShowRewardedInterstitialForZoneId(null); }

	public static void ShowRewardedInterstitialForZoneId(string zoneId)
	{
		SdkCallbacks.Log("AppLovin", "ShowRewardedInterstitial " + zoneId);
		s_Rewarded.Remove(zoneId ?? "");
		SdkCallbacks.Later(1, () =>
		{
			Send("DISPLAYEDREWARDED");
			SdkCallbacks.ShowAd("AppLovin", "rewarded " + zoneId, () => Send("CLICKED"), () =>
			{
				Send("REWARDAPPROVED");
				Send("HIDDENREWARDED");
			});
		});
	}

	static void Send(string appLovinEvent)
	{
		SdkCallbacks.Log("AppLovin", "event " + appLovinEvent + " -> " + s_Listener);
		GameObject listener = s_Listener == null ? null : GameObject.Find(s_Listener);
		if (listener != null)
		{
			listener.SendMessage("onAppLovinEventReceived", appLovinEvent, SendMessageOptions.DontRequireReceiver);
		}
	}
}
