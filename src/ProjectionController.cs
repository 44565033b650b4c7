/*
 * Reveals the underground view around a touch point. A touch, or FTUXTouch, records the world
 * position and marks the controller busy. ShowArea then resets the wave amplitude, snaps the
 * projection camera and the projection renderer to that point, and scales the renderer up with
 * iTween. When scaling finishes, a visibility timer starts and, on completion, calls the minigame
 * controller's OnAreaRevealed. HideArea scales the renderer back to zero, and each frame the wave
 * amplitude of the underground material decays toward a minimum.
 */
using System.Collections;
using UnityEngine;

public class ProjectionController : MonoBehaviour {
	/// <summary>
	/// Seconds the area stays revealed after the scale-up finishes, before OnAreaRevealed fires.
	/// </summary>
	protected const float VISIBILITY_TIME = 0.2f;
	protected const float PROJECTION_ZOOM = 0.25f;

	protected const float CAMERA_MOVEMENT_SPEED = 200;

	/// <summary>
	/// Bounds for the shader's _Amplitude. It is reset to the maximum on each reveal, then lowered
	/// by the reduction rate per second until it reaches the minimum.
	/// </summary>
	protected const float MIN_WAVE_AMPLITUDE = 0.0015f;
	protected const float MAX_WAVE_AMPLITUDE = 0.012f;
	protected const float WAVE_AMPLITUDE_REDUCTION_RATE = 0.005f;
	protected const float SCALE_UP_PROJECTION_TIME = 0.25f;
	
	[SerializeField]
	protected Camera m_ProjectionCamera;

	protected Vector3 m_TouchedWorldPosition;
	
	[SerializeField]
	protected CircleCollider2D m_ProjectionCameraCollider;
	
	[SerializeField]
	protected Renderer m_UnderGround;

	[SerializeField]
	protected Renderer m_UnderGroundProjection;
	
	/// <summary>
	/// Gates input. It is set on a touch and by ShowArea, and cleared by OnDone or by a scale-down
	/// that requested OnScaleDownCompleted.
	/// </summary>
	protected bool m_IsBusy;
	
	public Vector3 TouchedWorldPosition {
		get { return m_TouchedWorldPosition; }
		set { m_TouchedWorldPosition = value; }
	}

	public CircleCollider2D ProjectionCameraCollider {
		get { return m_ProjectionCameraCollider; }
	}

	public Camera ProjectionCamera {
		get { return m_ProjectionCamera; }
	}

	/// <summary>
	/// Started by OnScaleUpCompleted and stopped at each ShowArea.
	/// </summary>
	protected Timer m_VisibilityTimer = new Timer(VISIBILITY_TIME, false);
	

	//------------------------------------------------------------------------/
	// Standard Methods                                                       /
	//------------------------------------------------------------------------/

	protected virtual void Start() {
		m_VisibilityTimer.IsHandlingPauseManager = true;
		// Casts the singleton to BoulderSonarController, so the cast throws if another minigame
		// controller is active.
		m_VisibilityTimer.m_OnDone = ((BoulderSonarController)MinigameController.Instance).OnAreaRevealed;

		if(m_ProjectionCamera != null) {
			CameraManager.Instance.ApplyAspect(m_ProjectionCamera);
		}
	}

	protected virtual void Update() {
		ChangeAmplitude();
		
		if(m_VisibilityTimer != null) {
			m_VisibilityTimer.Update();
		}
	}

	//------------------------------------------------------------------------/
	// Methods                                                                /
	//------------------------------------------------------------------------/

	public virtual void Initialize() {
		// Forces a square aspect; if called after Start, it replaces the aspect that ApplyAspect
		// set.
		m_ProjectionCamera.aspect = 1;
	}
	
	public virtual void FTUXTouch(Vector3 touchPosition) {
		m_TouchedWorldPosition = touchPosition;
		// Sets the position without checking m_IsBusy, so it overrides a touch already in
		// progress.
		m_IsBusy = true;
	}

	/// <summary>
	/// Returns true only when the touch is accepted. While busy, later touches are ignored and
	/// false is returned.
	/// </summary>
	public virtual bool OnTouchBegan(TouchEvent evt) {
		if(!m_IsBusy) {
			// Project position
			m_TouchedWorldPosition = CameraManager.Instance.MainCamera.ScreenToWorldPoint(evt.position);
			
			m_IsBusy = true;

			return true;
		}

		return false;
	}

	public void OnDone() {
		m_IsBusy = false;
	}

	/// <summary>
	/// Order matters: the renderer is placed at the touch point with zero scale before the camera
	/// moves and the scale-up starts. Stopping the timer cancels a countdown left from an earlier
	/// reveal.
	/// </summary>
	public virtual void ShowArea() {
		ResetAmplitude();
		ResetProjectionRenderer();
		MoveProjectionCamera();
		ScaleUpUndergroundProjection();

		m_IsBusy = true;
		m_VisibilityTimer.Stop();
	}

	/// <summary>
	/// When done is false, no callback is passed, so m_IsBusy stays set after the scale-down.
	/// </summary>
	public virtual void HideArea(bool done) {
		// Scale down underground projection
		ScaleDownUndergroundProjection(done ? "OnScaleDownCompleted" : null);
	}

	/// <summary>
	/// Tweens the camera and the projection renderer toward the position with the same speed and
	/// easing. The renderer is first snapped to the camera's current xy so both start aligned.
	/// </summary>
	public virtual void RecenterOnBrokenCircuit(Vector3 worldPosition) {
		Hashtable optionsProjCamera = new Hashtable();
		optionsProjCamera.Add("position", new Vector3(worldPosition.x, worldPosition.y, m_ProjectionCamera.transform.position.z));
		optionsProjCamera.Add("speed", CAMERA_MOVEMENT_SPEED);
		optionsProjCamera.Add("easetype", iTween.EaseType.easeInOutQuad);
		optionsProjCamera.Add("oncomplete", "OnCameraSmoothlyMovedCompleted");
		optionsProjCamera.Add("oncompletetarget", this.gameObject);
		iTween.MoveTo(m_ProjectionCamera.gameObject, optionsProjCamera);


		m_UnderGroundProjection.transform.position = new Vector3(m_ProjectionCamera.transform.position.x, m_ProjectionCamera.transform.position.y, m_UnderGroundProjection.transform.position.z);

		Hashtable optionsProj = new Hashtable();
		optionsProj.Add("position", new Vector3(worldPosition.x, worldPosition.y, m_UnderGroundProjection.transform.position.z));
		optionsProj.Add("speed", CAMERA_MOVEMENT_SPEED);
		optionsProj.Add("easetype", iTween.EaseType.easeInOutQuad);
		iTween.MoveTo(m_UnderGroundProjection.gameObject, optionsProj);
	}

	protected virtual void ScaleUpUndergroundProjection() {
		Hashtable optionsProj = new Hashtable();
		// The target size comes from the camera; with orthographicSize 5, the renderer scales to
		// 12.5 by 10.
		optionsProj.Add("scale", new Vector3(m_ProjectionCamera.orthographicSize * 2.5f, m_ProjectionCamera.orthographicSize * 2, 1));
		optionsProj.Add("time", SCALE_UP_PROJECTION_TIME);
		optionsProj.Add("easetype", iTween.EaseType.easeInOutCirc);
		optionsProj.Add("oncomplete", "OnScaleUpCompleted");
		optionsProj.Add("oncompletetarget", this.gameObject);
		iTween.ScaleTo(m_UnderGroundProjection.gameObject, optionsProj);
	}

	protected virtual void OnScaleUpCompleted() {
		m_VisibilityTimer.Start();
	}

	protected virtual void ScaleDownUndergroundProjection(string onComplete) {
		Hashtable options = new Hashtable();
		options.Add("scale", Vector3.zero);
		options.Add("time", SCALE_UP_PROJECTION_TIME);
		options.Add("easetype", iTween.EaseType.easeInOutCirc);
		if(!string.IsNullOrEmpty(onComplete)) {
			options.Add("oncomplete", onComplete);
			options.Add("oncompletetarget", this.gameObject);
		}
		iTween.ScaleTo(m_UnderGroundProjection.gameObject, options);
	}

	protected virtual void OnScaleDownCompleted() {
		m_IsBusy = false;
	}

	protected virtual void MoveProjectionCamera() {
		m_ProjectionCamera.transform.position = new Vector3(m_TouchedWorldPosition.x, m_TouchedWorldPosition.y, m_ProjectionCamera.transform.position.z);
	}
	
	/// <summary>
	/// Empty hook that iTween calls when the camera tween in RecenterOnBrokenCircuit ends.
	/// </summary>
	protected virtual void OnCameraSmoothlyMovedCompleted() {

	}

	//------------------------------------------------------------------------/
	// Ressources methods                                                     /
	//------------------------------------------------------------------------/

	protected virtual void ResetProjectionRenderer() {
		// Keeps the renderer's own z, so only its xy follows the touch.
		m_UnderGroundProjection.transform.position = new Vector3(m_TouchedWorldPosition.x, m_TouchedWorldPosition.y, m_UnderGroundProjection.transform.position.z);
		m_UnderGroundProjection.transform.localScale = Vector3.zero;
	}

	protected virtual void ResetAmplitude() {
		m_UnderGround.material.SetFloat("_Amplitude", MAX_WAVE_AMPLITUDE);
	}

	/// <summary>
	/// Example: at 60 fps, deltaTime is about 0.0167, so each frame subtracts about 0.00008, and
	/// going from 0.012 to 0.0015 takes about 2.1 seconds. Once the minimum is reached, the
	/// material is no longer written.
	/// </summary>
	protected virtual void ChangeAmplitude() {
		// In Unity, reading .material gives this renderer its own material instance, so other
		// renderers sharing the material are unaffected.
		float currentWaveAmplitude = m_UnderGround.material.GetFloat("_Amplitude");

		if (currentWaveAmplitude > MIN_WAVE_AMPLITUDE) {
			currentWaveAmplitude -= WAVE_AMPLITUDE_REDUCTION_RATE * Time.deltaTime;
			currentWaveAmplitude = Mathf.Clamp(currentWaveAmplitude, MIN_WAVE_AMPLITUDE, MAX_WAVE_AMPLITUDE);

			m_UnderGround.material.SetFloat("_Amplitude", currentWaveAmplitude);
		}
	}
}
