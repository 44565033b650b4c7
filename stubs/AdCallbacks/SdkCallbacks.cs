// Stand-in helper for the SDK stand-ins: raises their callbacks on a later frame, as the SDKs do from their native side, and puts a
// shown ad on the screen as an object with a button named for its network ("<Network>Ad"): a press on it is the player's click; it
// closes by itself after AD_FRAMES, as a video ad ends (frames while the SDK holds a click don't count: the ad waits for the answer).
// It covers the screen: a tap anywhere is a click, and the game gets no touch, except while a click is held for the game's gate.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

internal sealed class SdkCallbacks : MonoBehaviour
{
	const int AD_FRAMES = 150;

	static SdkCallbacks s_Pump;
	readonly List<KeyValuePair<int, Action>> m_Queue = new List<KeyValuePair<int, Action>>();
	int m_Frame;

	public static void Later(int frames, Action action)
	{
		if (s_Pump == null)
		{
			var go = new GameObject("SdkCallbacks");
			go.hideFlags = HideFlags.HideAndDontSave;
			DontDestroyOnLoad(go);
			s_Pump = go.AddComponent<SdkCallbacks>();
		}
		s_Pump.m_Queue.Add(new KeyValuePair<int, Action>(s_Pump.m_Frame + frames + 1, action));
	}

	public static void Log(string sdk, string text)
	{
		Debug.Log("[" + sdk + "] " + text);
	}

	/// <summary>
	/// Shows the ad; returns the action that closes it (once: onClosed runs on the first close only). While isHeld says so, the
	/// ad's time stands still.
	/// </summary>
	public static Action ShowAd(string sdk, string ad, Action onClick, Action onClosed, Func<bool> isHeld = null)
	{
		var go = new GameObject(sdk + "Ad");
		DontDestroyOnLoad(go);
		go.AddComponent<Text>().text = sdk + " " + ad;
		Action click = () =>
		{
			Log(sdk, "clicked " + ad);
			onClick();
		};
		go.AddComponent<Button>().onClick.AddListener(() => click());
		Input.CoverTapped = click;
		Log(sdk, "showing " + ad);
		Action close = () =>
		{
			if (go != null)
			{
				Input.CoverTapped = null;
				Destroy(go);
				go = null;
				Log(sdk, "closed " + ad);
				onClosed();
			}
		};
		int framesLeft = AD_FRAMES;
		Action play = null;
		play = () =>
		{
			bool held = isHeld != null && isHeld();
			if (!held)
			{
				framesLeft--;
			}
			if (go != null)
			{
				Input.CoverTapped = held ? null : click;
			}
			if (framesLeft <= 0)
			{
				close();
			}
			else if (go != null)
			{
				Later(0, play);
			}
		};
		Later(0, play);
		return close;
	}

	void Update()
	{
		m_Frame++;
		var due = m_Queue.FindAll(e => e.Key <= m_Frame);
		m_Queue.RemoveAll(e => e.Key <= m_Frame);
		foreach (var e in due)
		{
			e.Value();
		}
	}
}
