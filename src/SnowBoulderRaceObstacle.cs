/*
 * A race obstacle that rolls a boulder along a Bezier path and then starts the inherited flash and
 * position check. Init prepares the path and the inherited lane and collider state, then starts
 * the fall at once. The path move and a spin run for the same fixed time. OnItweenUpdate drags a
 * snow trail behind the boulder, and OnBoulderFallen hides the boulder, starts the flash timer and
 * chains a strong camera shake into a weaker one.
 */
using UnityEngine;
using System.Collections;

public class SnowBoulderRaceObstacle : RaceObstacle
{

	#region Properties

	protected const float FALLING_TIME = 2.5f;
        
	[SerializeField]
	protected GameObject m_SnowBoulder;

	[SerializeField]
	protected ParticleSystem m_SnowTrail;
  
	[SerializeField]
	protected BezierPath m_Path;

	[SerializeField]
	protected AudioClip m_LaunchClip;

	[SerializeField]
	protected AudioClip m_FallingClip;

	#endregion 

	#region Methods

	public override void Init(Lane lane, float completionRatio = 0f)
	{
		// The points must exist before Fall reads PathWorldPoints.
		m_Path.PreCalculatePoints();
		m_BoxCollider = GetComponent<BoxCollider>();
		m_Lane = lane;

		UpdateNumberOfFlash(completionRatio);
		Fall();
	}

	protected virtual void Fall()
	{
		// Launch sound
		if(m_LaunchClip != null)
		{
			AudioManager.Instance.PlaySFX(m_LaunchClip);
		}
		m_SnowBoulder.transform.position = m_Path.PathWorldPoints[0];

		Hashtable itweenParams = new Hashtable();            
		itweenParams.Add("path", m_Path.PathWorldPoints.ToArray());
		itweenParams.Add("time", FALLING_TIME);
		itweenParams.Add("easetype", iTween.EaseType.linear);
		itweenParams.Add("oncomplete", "OnBoulderFallen");
		itweenParams.Add("onupdate", "OnItweenUpdate");
		itweenParams.Add("onupdatetarget", gameObject);
		itweenParams.Add("oncompletetarget", gameObject);

		iTween.MoveTo(m_SnowBoulder.gameObject, itweenParams);

		Hashtable rotationParams = new Hashtable();
		// iTween counts RotateBy amounts in whole turns, so the boulder spins once about z during
		// the fall.
		rotationParams.Add("amount", new Vector3(0.0f, 0.0f, -1.0f));
		rotationParams.Add("time", FALLING_TIME);
		rotationParams.Add("easetype", iTween.EaseType.linear);

		iTween.RotateBy(m_SnowBoulder.gameObject, rotationParams);

		m_SnowTrail.Play();
	}

	protected void OnItweenUpdate()
	{
		// set snow trail position
		m_SnowTrail.transform.position = m_SnowBoulder.transform.position + new Vector3(50.0f,0.0f,-16.0f);   
	}

	protected void OnBoulderFallen()
	{
		m_CheckPosition = true;
		m_SnowTrail.Stop();
		m_SnowBoulder.SetActive(false);
		m_FlashTimer.Start();

		// FAll SFX
		AudioManager.Instance.PlaySFX(m_AlertSFX);

		// start camera shockwave
		if(MiniGameCameraHandler.Instance != null)
		{
			// The short, strong shake calls back OnBoulderShockWaveDone, which follows with a
			// lighter shake lasting one flash interval.
			MiniGameCameraHandler.Instance.ShakeCamera(0.5f, 20f, false, OnBoulderShockWaveDone);
		}
	}

	protected void OnBoulderShockWaveDone()
	{
		if (MiniGameCameraHandler.Instance != null)
		{
			MiniGameCameraHandler.Instance.ShakeCamera(TIME_BETWEEN_FLASH, 3F, true, null);          
		}      
	}    

	#endregion
}
