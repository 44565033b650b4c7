// Stand-in helper for the SDK stand-ins: raises their callbacks on a later frame, as the SDKs do from their native side.
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class SdkCallbacks : MonoBehaviour
{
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
