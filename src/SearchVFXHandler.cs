/*
 * Plays repeating quake effects. A spawner timer of 2–3 seconds flashes the floor light, shakes
 * the camera and plays the ceiling dust, then starts a wait timer of 5–10 seconds, which starts
 * the spawner again. Quakes are therefore 7 to 13 seconds apart until StopVFX is called. Init must
 * run first to hide the floor light and connect the two timers, either on Awake when m_InitOnAwake
 * is set or from a caller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SearchVFXHandler : MonoBehaviour
{

	#region Variables

	private const float METEOR_BLAST_MIN_INTERVAL = 2f;
	private const float METEOR_BLAST_MAX_INTERVAL = 3f;
	private const float METEOR_WAIT_TIME_MIN = 5f;
	private const float METEOR_WAIT_TIME_MAX = 10f;

	/// <summary>
	/// Used for both the fade up and the fade down, so one flash lasts 1.6 seconds.
	/// </summary>
	private const float FLOOR_LIT_DURATION = 0.8f;

	#region Serializable

	[SerializeField]
	protected Renderer m_FloorLight;

	[SerializeField]
	protected bool m_InitOnAwake;

	[SerializeField]
	protected List<ParticleSystem> m_CeillingDust = new List<ParticleSystem>();

	[SerializeField]
	protected float m_ShakeDuration = 1;

	#endregion Serializable

	private Timer m_MeteorSpawner = new Timer(0f, false);
	private Timer m_WaitTimer = new Timer(METEOR_WAIT_TIME_MIN, false);

	#endregion Variables

	#region Methods

	#region MonoBehaviour

	// Use this for initialization
	protected virtual void Awake()
	{
		if(m_InitOnAwake)
			Init();
	}

	// Update is called once per frame
	protected virtual void Update()
	{
		m_MeteorSpawner.Update();
		m_WaitTimer.Update();
	}

	#endregion MonoBehaviour

	public void Init()
	{
		if(m_FloorLight != null)
		{
			Color color = m_FloorLight.material.color;
			// Alpha starts at zero so the floor light is invisible until the first quake.
			color.a = 0;
			m_FloorLight.material.color = color;
		}

		m_MeteorSpawner.IsHandlingPauseManager = true;
		m_WaitTimer.IsHandlingPauseManager = true;

		m_MeteorSpawner.m_OnDone = TriggerMeteorFall;
		m_WaitTimer.m_OnDone = ResetMeteorTimer;
		// Starts the first spawner countdown; every later cycle is restarted by the timers'
		// callbacks.
		ResetMeteorTimer();
	}

	public void StopVFX()
	{
		m_MeteorSpawner.Stop();
		// Clearing the callbacks as well as stopping the timers keeps either timer from restarting
		// the loop.
		m_MeteorSpawner.m_OnDone = null;
		m_WaitTimer.Stop();
		m_WaitTimer.m_OnDone = null;
	}

	protected void ResetMeteorTimer()
	{
		m_MeteorSpawner.StartTime = Random.Range(METEOR_BLAST_MIN_INTERVAL, METEOR_BLAST_MAX_INTERVAL);
		m_MeteorSpawner.Start();
	}

	protected void ResetWaitTimer()
	{
		m_WaitTimer.StartTime = Random.Range(METEOR_WAIT_TIME_MIN, METEOR_WAIT_TIME_MAX);
		m_WaitTimer.Start();
	}

	protected void TriggerMeteorFall()
	{
		LightTheFloor();
		TriggerShake();
		ResetWaitTimer();
	}

	private void LightTheFloor()
	{
		if(m_FloorLight != null)
		{
			Hashtable dictionary = new Hashtable();
			dictionary.Add("color", new Color(1f, 1f, 1f, 0.5f));
			dictionary.Add("time", FLOOR_LIT_DURATION);
			// iTween calls DarkenTheFloor by name on this object when the fade up ends, so
			// renaming that method breaks the fade down without any compile error.
			dictionary.Add("oncomplete", "DarkenTheFloor");
			dictionary.Add("oncompletetarget", gameObject);
			iTween.ColorTo(m_FloorLight.gameObject, dictionary);
		}
	}

	private void DarkenTheFloor()
	{
		if(m_FloorLight != null)
		{
			Hashtable dictionary = new Hashtable();
			dictionary.Add("color", new Color(1f, 1f, 1f, 0f));
			dictionary.Add("time", FLOOR_LIT_DURATION);
			iTween.ColorTo(m_FloorLight.gameObject, dictionary);
		}
	}

	protected virtual void TriggerShake()
	{
		// The shake always lasts m_ShakeDuration, 1 second by default, and every ceiling dust
		// system plays at the same moment.
		MiniGameCameraHandler.Instance.ShakeCamera(m_ShakeDuration);

		foreach(ParticleSystem dust in m_CeillingDust)
		{
			dust.Play();
		}
	}

	#endregion Methods
}
