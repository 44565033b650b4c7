// Stand-in for the Vungle SDK: keeps the loaded placements, prints each call and raises the events on later frames (no network).
// A shown ad is on the screen (VungleAd); a click on it is only printed.
using System;
using System.Collections.Generic;

public class AdFinishedEventArgs : EventArgs
{
	public bool IsCompletedView { get; set; }
}

public static class Vungle
{
	static readonly HashSet<string> s_Loaded = new HashSet<string>();
	static string s_AppId;

	public static event Action onInitializeEvent;
	public static event Action<string, bool> adPlayableEvent;
	public static event Action<string> OnPlayAdEvent, onAdStartedEvent, onLogEvent;
	public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;
	public static event Action<string, string> OnAdFailedEvent;

	public static void init(string appId)
	{
		s_AppId = appId;
		SdkCallbacks.Log("Vungle", "init " + appId);
		SdkCallbacks.Later(1, () => { if (onInitializeEvent != null) onInitializeEvent(); });
	}

	public static bool isAdvertAvailable(string placementId) { return s_Loaded.Contains(placementId ?? ""); }

	public static void loadAd(string placementId)
	{
		SdkCallbacks.Log("Vungle", "loadAd " + placementId);
		SdkCallbacks.Later(1, () =>
		{
			s_Loaded.Add(placementId ?? "");
			// Every load succeeds here and reports true; the SDK can report false when it has no
			// ad.
			if (adPlayableEvent != null) adPlayableEvent(placementId, true);
		});
	}

	public static void playAd(string placementId)
	{
		SdkCallbacks.Log("Vungle", "playAd " + placementId);
		s_Loaded.Remove(placementId ?? "");
		SdkCallbacks.Later(1, () =>
		{
			if (OnPlayAdEvent != null) OnPlayAdEvent(placementId);
			if (onAdStartedEvent != null) onAdStartedEvent(placementId);
			SdkCallbacks.ShowAd("Vungle", placementId, () => { }, () =>
			{
				// Every view counts as completed here, whereas the SDK reports false for an ad
				// that was skipped.
				if (onAdFinishedEvent != null) onAdFinishedEvent(placementId, new AdFinishedEventArgs { IsCompletedView = true });
			});
		});
	}

	public static void onPause()
	{
		SdkCallbacks.Log("Vungle", "onPause");
	}

	public static void onResume()
	{
		SdkCallbacks.Log("Vungle", "onResume");
	}
}
