/*
 * Drops debris from the ceiling on a loop with no Init call, starting from Awake. A random 2–10
 * second timer shakes the camera and plays the rubble sound. One second later, a random debris
 * object falls from a random anchor while it turns, and the falling sound plays. When it lands,
 * the camera shakes harder, the fire explosion plays, and the random timer restarts, so only one
 * piece falls at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Controls ceiling debris crashing, explosion on crash, and sound.
/// </summary>
public class WildfireSearchVFXHandler : MonoBehaviour
{
	#region Variables

	private const float FALLING_MIN_INTERVAL = 2f;
	private const float FALLING_MAX_INTERVAL = 10f;
	private const float DEBRIS_FALLING_DURATION = 2.2f;
	private const float SHAKE_OFFSET_DURATION = 1;
	/// <summary>
	/// Awake replaces the y value with m_FinalAnchorOffset; only the zero x and z come from here.
	/// </summary>
	private Vector3 ANCHOR_OFFSET = new Vector3(0, -875f, 0);


	#region Serializable

	[SerializeField]
	protected float m_FinalAnchorOffset = -875f;

	[SerializeField]
	protected float m_ExplosionOffset = 50f;

	[SerializeField]
	protected ParticleSystem m_FireExplosion;

	[SerializeField]
	protected List<GameObject> m_FallingDebris = new List<GameObject>();

	[SerializeField]
	protected List<Transform> m_FallingAnchors = new List<Transform>();

	[SerializeField]
	protected float m_RotationAmount;

	[SerializeField]
	protected float m_DebrisFallingDuration = DEBRIS_FALLING_DURATION;

	[SerializeField]
	protected AudioClip m_RubbleClip;

	[SerializeField]
	protected AudioClip m_FallingClip;

	#endregion Serializable

	protected Timer m_VFXTimer;
	protected Timer m_ShakeTimer;

	#endregion Variables

	#region Methods

	#region MonoBehaviour

	// Use this for initialization
	protected void Awake()
	{
		m_ShakeTimer = new Timer(0f);
		m_ShakeTimer.m_OnDone = OnShakeTimerEnded;
		// Created with zero and then set to 1 second, which is the gap between the rubble warning
		// and the debris starting to fall.
		m_ShakeTimer.StartTime = SHAKE_OFFSET_DURATION;

		m_VFXTimer = new Timer(0f);
		m_VFXTimer.m_OnDone = OnVFXTimerEnded;

		// With the default of -875, debris from an anchor at y 500 lands at y -375.
		ANCHOR_OFFSET.y = m_FinalAnchorOffset;

		ResetTimer();
	}

	// Update is called once per frame
	protected void Update()
	{
		m_VFXTimer.Update();
		m_ShakeTimer.Update();
	}

	#endregion MonoBehaviour

	protected void ResetTimer()
	{
		m_VFXTimer.StartTime = Random.Range(FALLING_MIN_INTERVAL, FALLING_MAX_INTERVAL);
		m_VFXTimer.Start();
	}

	protected void OnVFXTimerEnded()
	{
		if(MiniGameCameraHandler.Instance != null)
		{
			MiniGameCameraHandler.Instance.ShakeCamera(0.5f);
		}

		if(m_RubbleClip != null)
		{
			AudioManager.Instance.PlaySFX(m_RubbleClip);
		}

		m_ShakeTimer.Start();
	}

	protected void OnShakeTimerEnded()
	{
		ThrowDebris();
	}

	protected void ThrowDebris()
	{
		// The int form of Random.Range leaves out the upper bound, so any anchor index can be
		// picked.
		Vector3 anchorPosition = m_FallingAnchors[Random.Range(0, m_FallingAnchors.Count)].position;
		Vector3 peakPosition = anchorPosition + ANCHOR_OFFSET;
		GameObject falling = m_FallingDebris[Random.Range(0, m_FallingDebris.Count)];
		falling.transform.position = anchorPosition;
		// Resetting the rotation makes each fall start level, because the debris objects are
		// reused.
		falling.transform.eulerAngles = Vector3.zero;

		// The explosion sits 50 units above the landing point, at y -325 in the example above.
		m_FireExplosion.transform.position = peakPosition + new Vector3(0, m_ExplosionOffset, 0);

		Hashtable moveToParams = new Hashtable();
		moveToParams.Add("position", peakPosition);
		moveToParams.Add("time", m_DebrisFallingDuration);
		moveToParams.Add("easetype", iTween.EaseType.linear);
		moveToParams.Add("oncompletetarget", gameObject);
		// iTween calls OnFallen by name on this object when the move ends, and OnFallen restarts
		// the cycle.
		moveToParams.Add("oncomplete", "OnFallen");

		iTween.MoveTo(falling, moveToParams);

		Hashtable rotationParams = new Hashtable();
		// iTween's RotateBy counts in full turns, so dividing by 360 makes m_RotationAmount a
		// value in degrees. For example, 180 gives half a turn during the fall.
		rotationParams.Add("z", m_RotationAmount / 360f);
		rotationParams.Add("time", m_DebrisFallingDuration);
		rotationParams.Add("easetype", iTween.EaseType.linear);

		iTween.RotateBy(falling, rotationParams);

		if(m_FallingClip != null)
		{
			AudioManager.Instance.PlaySFX(m_FallingClip);
		}
	}

	protected void OnFallen()
	{
		if(MiniGameCameraHandler.Instance != null)
		{
			MiniGameCameraHandler.Instance.ShakeCamera(1f);
		}
		m_FireExplosion.Play();

		// The next countdown starts only after landing, so the time between warnings is the random
		// delay plus 1 second plus the fall time.
		ResetTimer();
	}

	#endregion Methods
}
