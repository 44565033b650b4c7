// Stand-in for the Swrve SDK's SwrveComponent: a singleton MonoBehaviour holding the SDK; Initialize marks it ready and reports the (empty) resources on the next frame.
using System;
using Swrve.ResourceManager;
using UnityEngine;

public class SwrveComponent : MonoBehaviour
{
	static SwrveComponent s_Instance;
	bool m_ResourcesPending;

	public static event Action ResourcesUpdatedCallback;

	public static bool IsInstanceNull
	{
		get { return s_Instance == null; }
	}

	public static SwrveComponent Instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType<SwrveComponent>();
			}
			if (s_Instance == null)
			{
				var go = new GameObject("SwrveComponent");
				DontDestroyOnLoad(go);
				s_Instance = go.AddComponent<SwrveComponent>();
			}
			return s_Instance;
		}
	}

	public SwrveSDK SDK { get; } = new SwrveSDK();

	public bool IsInitialized
	{
		get { return SDK.Initialised; }
	}

	public void Initialize()
	{
		SDK.Init();
		m_ResourcesPending = true;
	}

	void Awake()
	{
		if (s_Instance == null)
		{
			s_Instance = this;
		}
	}

	void Update()
	{
		if (m_ResourcesPending)
		{
			m_ResourcesPending = false;
			SdkCallbacks.Log("Swrve", "resources updated (" + SDK.ResourceManager.UserResources.Count + " resources)");
			if (ResourcesUpdatedCallback != null) ResourcesUpdatedCallback();
		}
	}
}
