/*
 * Runs an endless calm-then-storm cycle for snow particles while enabled. OnEnable starts the
 * storm systems with emission off, plays the snow and launches ManageStorm; OnDisable ends the
 * storm and every coroutine on this object. Each cycle waits a random calm time and ramps the snow
 * start speed up. It then turns on storm emission, the wind loop, the camera filter and an
 * optional voice line for a random duration, turns them off and ramps the speed back down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StormController : MonoBehaviour
{
	#region Fields
	private const float BASE_SNOW_SPEED = 120.0f;
	private const float FAST_SNOW_SPEED = 500.0f;
	private const float STORM_BUILDUP_SPEED = 0.05f;

	private const string WIND_LOOP_CLIP_KEY = "WindLoop";

	[Header("Particle Systems")]
	[SerializeField] protected List<ParticleSystem> m_Storm = new List<ParticleSystem>();
	[SerializeField] protected ParticleSystem m_Snow;

	[Header("Controls")]
	[SerializeField] protected float m_StormTimer = 5f;
	[SerializeField] protected float m_StormTimerRandom = 1.5f;
	[SerializeField] protected float m_StormDurationTime = 7f;
	[SerializeField] protected float m_StormDurationRandom = 3.5f;

	[Header("Sounds")]
	[SerializeField] protected AudioClip m_WindLoopStart;
	[SerializeField] protected AudioClip m_WindLoop;
	[SerializeField] protected AudioClip m_WindLoopEnd;

	[Header("VOs")]
	[SerializeField] protected string m_VOOnStormPlayStart;

	protected float m_CurrentStormTime;

	#endregion Fields

	#region Methods

	private void OnEnable()
	{
		// The storm systems keep playing throughout, and storms only switch their emission on and
		// off.
		m_Storm.ForEach((x) => x.Play());
		EnableStormEmission(false);

		m_Snow.Play();

		StartCoroutine(ManageStorm());
	}

	private void OnDisable()
	{
		StopStorm();

		StopAllCoroutines();
	}

	protected virtual System.Collections.IEnumerator ManageStorm()
	{
		while(true)
		{
			//Normal snow at first
			yield return new WaitForSeconds(m_StormTimer + Random.Range(-m_StormTimerRandom, m_StormTimerRandom));

			//Time to make it snow!
			yield return StartCoroutine("PrepareStorm");

			//Time to have those winds!
			m_CurrentStormTime = m_StormDurationTime + Random.Range(-m_StormDurationRandom, m_StormDurationRandom);
			// PlayStorm reads m_CurrentStormTime, set just above, for the camera filter length;
			// with the defaults the calm lasts 3.5 to 6.5 seconds and the storm 3.5 to 10.5
			// seconds.
			PlayStorm();

			yield return new WaitForSeconds(m_CurrentStormTime);

			//Stop the storm
			StopStorm();
			yield return StartCoroutine("PrepareCalmSnow");
		}
	}

	protected IEnumerator PrepareStorm()
	{
		float lRatio = 0.0f;
		while(lRatio < 1.0f)
		{
			// At 0.05 per second the ramp takes about 20 seconds at any frame rate; the last step
			// may pass 1, which Lerp clamps to 500.
			lRatio += Time.deltaTime * STORM_BUILDUP_SPEED;

			var main = m_Snow.main;
			main.startSpeed = Mathf.Lerp(BASE_SNOW_SPEED, FAST_SNOW_SPEED, lRatio);

			yield return null;
		}
	}

	protected IEnumerator PrepareCalmSnow()
	{
		float lRatio = 1.0f;

		while(lRatio > 0)
		{
			// Mirrors the build-up, so slowing back to 120 also takes about 20 seconds; an
			// undershoot below 0 clamps to the base speed.
			lRatio -= Time.deltaTime * STORM_BUILDUP_SPEED;

			var main = m_Snow.main;
			main.startSpeed = Mathf.Lerp(BASE_SNOW_SPEED, FAST_SNOW_SPEED, lRatio);

			yield return null;
		}
	}

	protected void PlayStorm()
	{
		EnableStormEmission(true);
		if(!AudioManager.IsInstanceNull)
		{
            AudioManager.Instance.PlayLoopingSFX(WIND_LOOP_CLIP_KEY, m_WindLoopStart, m_WindLoop, m_WindLoopEnd, AudioManager.Instance.SFXVolume);
		}

		if(MiniGameCameraHandler.Instance != null)
		{
			MiniGameCameraHandler.Instance.AnimateCameraFilter(m_CurrentStormTime);
		}

		// Play VO
		if(!string.IsNullOrEmpty(m_VOOnStormPlayStart))
		{
			VOController.Instance.PlayVO(new VOController.sVOInfo(m_VOOnStormPlayStart));
		}
	}

	protected void StopStorm()
	{
		if(!AudioManager.IsInstanceNull)
		{
			AudioManager.Instance.StopLoopingSFX(WIND_LOOP_CLIP_KEY);
		}

		EnableStormEmission(false);
	}

	protected void EnableStormEmission(bool enable)
	{
		foreach(ParticleSystem particle in m_Storm)
		{
			var emission = particle.emission;
			emission.enabled = enable;
		}
	}
	#endregion
}
