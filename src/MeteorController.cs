/*
 * Launches HazardMeteor children at random intervals. Init gathers every child meteor, inactive
 * ones included, copies this controller's camera and sound settings onto them, hides them and
 * numbers them from zero; Awake runs it first. A pause-aware timer fires OnTimerDone, which
 * launches a meteor and restarts the timer with a new random delay, so ShowInLoop repeats until
 * Stop.
 */
using System.Collections.Generic;
using UnityEngine;

public class MeteorController : MonoBehaviour
{
	#region Properties

	[SerializeField]
	protected float m_MinDelayBetweenMeteor = 5.0f;

	[SerializeField]
	protected float m_MaxDelayBetweenMeteor = 12.0f;

	[SerializeField]
	protected float m_MinMeteorDuration = 1.5f;

	[SerializeField]
	protected float m_MaxMeteorDuration = 3.0f;

	[SerializeField]
	protected bool m_ShowOnAwake;

	[SerializeField]
	protected bool m_AnimateCameraFilter = true;

	[SerializeField]
	protected bool m_DoCameraShake = true;

	[SerializeField]
	protected bool m_PlayMeteorSFX = true;

	protected HazardMeteor m_LastMeteorShown;

	protected List<HazardMeteor> m_HazardMeteors = new List<HazardMeteor>();
	protected List<HazardMeteor> m_HazardMeteorsForRandom = new List<HazardMeteor>();
	protected Timer m_TimerDelay = new Timer(0);

	#endregion 

	#region Methods

	protected virtual void Awake()
	{
		Init();

		if(m_ShowOnAwake)
		{
			ShowInLoop();
		}
	}

	protected virtual void Update()
	{
		m_TimerDelay.Update();
	}

	public virtual void Init()
	{
		m_HazardMeteors.Clear();
		m_HazardMeteors.AddRange(GetComponentsInChildren<HazardMeteor>(true));
		int id = 0;
		foreach(HazardMeteor meteor in m_HazardMeteors)
		{
			meteor.AnimateCameraFilter = m_AnimateCameraFilter;
			meteor.DoCameraShake = m_DoCameraShake;
			meteor.gameObject.SetActive(false);
			meteor.CanPlaySFX = m_PlayMeteorSFX;
		    meteor.ID = id;

			id++;
		}
		
		m_TimerDelay.IsHandlingPauseManager = true;
		m_TimerDelay.m_OnDone = OnTimerDone;
	}

	public virtual void ShowInLoop()
	{
		SetTimer();
	}

	public virtual void Stop()
	{
		m_TimerDelay.Stop();
	}

	public virtual void ShowOneMeteor()
	{
		ShowMeteor();
	}

	protected virtual void SetTimer()
	{
		 // The delay is uniform between the minimum and maximum, 5 to 12 seconds with the
		 // defaults.
		 m_TimerDelay.Start(Random.Range(m_MinDelayBetweenMeteor, m_MaxDelayBetweenMeteor));
	}

	protected virtual void OnTimerDone()
	{
		ShowMeteor();
		SetTimer();
	}

	protected virtual void ShowMeteor()
	{
		HazardMeteor randomMeteor = GetRandomMeteor();
		randomMeteor.gameObject.SetActive(true);
		// Each launch draws a new flight time, 1.5 to 3 seconds by default, before StartMeteor
		// reads it.
		randomMeteor.MovementDuration = Random.Range(m_MinMeteorDuration, m_MaxMeteorDuration);
		randomMeteor.StartMeteor();		
	}

	protected virtual HazardMeteor GetRandomMeteor()
	{
		m_HazardMeteorsForRandom.Clear();
		m_HazardMeteorsForRandom.AddRange(m_HazardMeteors);

		//Try to draw a non-already used meteor
		if(m_HazardMeteorsForRandom.Count > 1 && m_LastMeteorShown != null)
		{
			m_HazardMeteorsForRandom.Remove(m_LastMeteorShown);
		}

		m_LastMeteorShown = m_HazardMeteorsForRandom[Random.Range(0, m_HazardMeteorsForRandom.Count)];
		return m_LastMeteorShown;
	}

	#endregion
}
