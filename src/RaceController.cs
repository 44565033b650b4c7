/*
 * Runs a lane-dodging race minigame. Initialize wires the car, obstacle spawner, track slices,
 * speed controller and progress bar together and subscribes to their delegates. Speed-ratio and
 * bullet-time changes from the speed controller fan out to obstacles, slices and motion blur. Each
 * dodge advances the progress bar and fires slice sequences whose thresholds are met. Once the
 * spawner is over, touches are disabled, the car is steered to a free lane or to the finish lane,
 * and the current state is marked done; a four-second timer gives a delayed ending check after the
 * last obstacle is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityStandardAssets.ImageEffects;

public class RaceController : MinigameController {
	protected const float MIN_MOTION_BLUR = 0.1f;
	protected const float MAX_MOTION_BLUR = 0.3f;

	[Header("Controllers")]
	[SerializeField] protected ProgressionBar m_ProgressBar;
	[SerializeField] protected SpeedController m_SpeedController;
	[SerializeField] protected TrackSliceController m_SliceController;
	[SerializeField] protected List<Lane> m_Lanes = new List<Lane>();
	[SerializeField] protected RaceObstacleSpawner m_RaceObstacleSpawner;
	[SerializeField] protected CarContext m_CarContext;
	[SerializeField] protected MotionBlur m_MotionBlur;

	protected int m_NbOfObstaclesHit = 0;
	[SerializeField] protected int m_FinishLane = -1;

	[Header("Customization")]
	[SerializeField] protected int m_NumberOfObstacleToDodge = 6;
	[SerializeField] protected List<SliceSequence> m_Sequences = new List<SliceSequence>();

	/// <summary>
	/// Cleared when the outro is triggered, so the state is marked done only once and the delayed
	/// check is not restarted.
	/// </summary>
	private bool m_CheckForOutro = true;
	/// <summary>
	/// Started only from OnRaceObstacleDestroyed; Initialize makes it respect pause and binds its
	/// completion to CheckForEndingCarPosition.
	/// </summary>
	private Timer m_OutroCheckTimer = new Timer(4.0f, false);

	public List<Lane> Lanes { get { return m_Lanes; } }
	public CarContext CarContext { get { return m_CarContext; } }
	public TrackSliceController TrackController { get { return m_SliceController; } }
	public RaceObstacleSpawner ObstacleSpawner { get { return m_RaceObstacleSpawner; } }
	public SpeedController CurrentSpeedController { get { return m_SpeedController; } }
	public int NbObstaclesHit { get { return m_NbOfObstaclesHit; } }
	//---------------------------------------------------------------
	protected virtual void Update() {
		// The timer advances only through this call, so the delayed ending check depends on this
		// Update running.
		m_OutroCheckTimer.Update();
	}

	//-----------------------------------------------------------------------
	public override void Initialize()
	{
		base.Initialize();

		m_CarContext.Lanes = m_Lanes;
		m_RaceObstacleSpawner.NumbersOfObjectsToDodge = m_NumberOfObstacleToDodge;
		m_RaceObstacleSpawner.Lanes = m_Lanes;
		m_RaceObstacleSpawner.m_OnRaceObstacleDestroyedDelegate += OnRaceObstacleDestroyed;
		m_RaceObstacleSpawner.m_OnRaceObstacleDodged += OnRaceObstacleDodged;
		m_RaceObstacleSpawner.m_OnRaceObstacleHit += OnRaceObstacleHit;
		m_RaceObstacleSpawner.PreLoadAllObstacles();

		m_SliceController.InitializeTrackSlices();
		m_SliceController.StartTrackMouvement();

		m_SpeedController.Initialize();
		m_SpeedController.m_OnBulletTimeUpdated += OnBulletTimeMultiplierChange;
		m_SpeedController.m_OnSpeedRatioUpdated += SetObjectsSpeedRatio;

        // The bar gets the same dodge target that was handed to the spawner above.
        m_ProgressBar.Init(m_RaceObstacleSpawner.NumbersOfObjectsToDodge);

		m_OutroCheckTimer.IsHandlingPauseManager = true;
		m_OutroCheckTimer.m_OnDone = CheckForEndingCarPosition;

        (m_MinigameContext.GetState(eMinigameStateId.INTRO_STATE) as RaceIntro).InitializeIntro();
    }

	//----------------------------------------------------------
	public virtual void OnEnd() {
		// Assignment rather than removal clears every listener on these delegates, not just this
		// controller's.
		m_SpeedController.m_OnBulletTimeUpdated = null;
		m_SpeedController.m_OnSpeedRatioUpdated = null;
		m_RaceObstacleSpawner.m_OnRaceObstacleDestroyedDelegate = null;
	}

	//----------------------------------------------------------
	public virtual void SetObjectsSpeedRatio(float ratio) {
		// Mathf.Lerp clamps ratio to 0..1; for example, min 400, max 1200 and ratio 0.25 give
		// speed 600, applied to obstacles and slices alike.
		float speed = Mathf.Lerp(CurrentSpeedController.MinimumObjectSpeed, CurrentSpeedController.MaximumObjectSpeed, ratio);
		m_RaceObstacleSpawner.SetRaceObstaclesSpeed(speed);
		m_SliceController.SetSliceMovingSpeed(speed);

		SetMotionBlur(ratio);
	}

	//----------------------------------------------------
	public virtual void OnBulletTimeMultiplierChange(float bulletTime) {
		m_RaceObstacleSpawner.SetRaceObstaclesBulletTimeMultiplier(bulletTime);
		m_SliceController.SetSliceBulletTimeMultiplier(bulletTime);
	}

	//------------------------------------------------------
	public virtual void SetMotionBlur(float speedRatio) {
		// Linear from 0.1 at ratio 0 to 0.3 at ratio 1, so ratio 0.5 gives 0.2; the ratio is not
		// clamped here.
		m_MotionBlur.blurAmount = MIN_MOTION_BLUR + speedRatio * (MAX_MOTION_BLUR - MIN_MOTION_BLUR);
	}

	//------------------------------------------------------
	protected virtual void OnRaceObstacleDestroyed(bool isDodged)
	{
		// The delayed check starts only when the spawner is over with nothing left on track, and
		// only while the outro has not yet been triggered.
		if (!m_RaceObstacleSpawner.HasRemainingObstacles && m_RaceObstacleSpawner.IsOver && m_CheckForOutro)
		{
			m_OutroCheckTimer.Start();
		}
	}

	//------------------------------------------------------
	protected virtual void OnRaceObstacleDodged()
	{
		// Once the bar is full, further dodges add no progress and trigger no voice line.
		if (!m_ProgressBar.IsProgressComplete())
		{
            m_ProgressBar.AddSuccess();

			// Every third dodge (3, 6, 9 and so on) plays a congratulation line, unless another
			// voice-over is already playing.
			if (m_RaceObstacleSpawner.NumberOfObjectsDodged % 3 == 0 && !VOController.Instance.IsVOPlaying)
			{
				SingletonComponent<CodyController>.Instance.Play(CodyVOs.m_CongratulationVOs.ToArray(),
																	CodyController.eAnimationType.Idle,
																	true,
																	false);
			}
		}

		foreach (SliceSequence sequence in m_Sequences)
		{
			// Each sequence fires at most once, when the bar's count reaches its threshold;
			// several can fire on the same dodge.
			if (!sequence.IsDone && m_ProgressBar.CurrentObjectifCount >= sequence.m_NumberOfObstacleToTrigger)
			{
				switch (sequence.m_Type)
				{
					case SliceSequence.eType.BACKGROUND_CHANGE:
					{
						sequence.IsDone = true;
						// Appends the next slice group behind the current track and lets the
						// current slices scroll away.
						m_SliceController.EndCurrentSliceGroup();

						break;
					}
					case SliceSequence.eType.SCRIPTED_EVENT:
					{
						// A scripted sequence without an event stays not done, so it is checked
						// again on every later dodge.
						if (sequence.m_Event != null)
						{
							sequence.IsDone = true;
							sequence.m_Event.StartEvent();
						}

						break;
					}
				}
			}
		}

		// Runs after progress and sequences, so the final dodge is counted before the ending
		// logic.
		CheckForAutoObstacleDodge();
	}

	//---------------------------------------------------
	protected void CheckForAutoObstacleDodge()
	{
		if (!m_RaceObstacleSpawner.IsOver) return;

		DisableTouches();

		if (m_RaceObstacleSpawner.HasRemainingObstacles)
		{
			// While obstacles remain, the car is moved to the lane the spawner reports free for
			// its position, so it passes them without player input.
			int freeLane = m_RaceObstacleSpawner.GetFreeLane(m_CarContext.transform.position);

			if (m_CarContext.CurrentLaneIndex != freeLane)
			{
				m_CarContext.ChangeToLane(freeLane, null);
			}
		}
		else
		{
			// No obstacles are left, so the ending check runs now instead of waiting for the
			// timer.
			CheckForEndingCarPosition();
		}
	}

	public void CheckForEndingCarPosition()
	{
		// Stopping the timer first keeps a pending delayed check from running this again.
		m_OutroCheckTimer.Stop();
		if (!m_RaceObstacleSpawner.IsOver) return;

		DisableTouches();

		// A value of -1 lets any lane finish the race. Otherwise the car is moved, and this method
		// is passed as the lane-change callback so it runs again and reaches the outro once the
		// car is in the finish lane.
		if (m_FinishLane != -1 && m_CarContext.CurrentLaneIndex != m_FinishLane)
		{
			m_CarContext.ChangeToLane(m_FinishLane, CheckForEndingCarPosition);
		}
		else
		{
			StartCustomOutroSequence();
		}
	}

	//---------------------------------------------------
	protected void OnRaceObstacleHit()
	{
		// Only the first hit plays the tutorial line; every hit shows the hint and is counted.
		int obstacleHitNumber = m_RaceObstacleSpawner.NumbersOfObjectsHit;
		switch (obstacleHitNumber)
		{
			case 1:
				SingletonComponent<CodyController>.Instance.Play("TUTO_CH_RACE_04",
					CodyController.eAnimationType.Idle,
					true,
					true);
				break;
		}

		m_CarContext.ShouldShowHint = true;
		++m_NbOfObstaclesHit;
		// A hit also tries to end the race, but this returns early unless the spawner is over.
		CheckForEndingCarPosition();
	}

	//---------------------------------------------------
	protected void StartCustomOutroSequence()
	{
		if (m_MinigameContext != null && m_MinigameContext.CurrentState != null && m_CheckForOutro)
		{
			// The flag makes this one-shot, so repeated ending checks mark the state done only
			// once.
			m_CheckForOutro = false;
			m_MinigameContext.CurrentState.IsDone = true;
		}
	}

	//----------------------------------------------------
	public override bool OnTouchBegan(TouchEvent evt)
	{
		if (m_CarContext != null)
			m_CarContext.OnTouchBegan(evt);

		//Always intercept these touches
		return true;
	}

	//----------------------------------------------------
	public override void OnTouchMoved(TouchEvent evt)
	{
		if (m_CarContext != null)
			m_CarContext.OnTouchMoved(evt);
	}

	//----------------------------------------------------
	public override void OnTouchEnded(TouchEvent evt)
	{
		if (m_CarContext != null)
			m_CarContext.OnTouchEnded(evt);
	}

	//----------------------------------------------------
	public override void PlayOutro()
	{		base.PlayOutro();
	}

	//----------------------------------------------------
	public override void Begin()
	{
		base.Begin();

		m_RaceObstacleSpawner.Init();

		// In the tutorial flow, two voice lines are requested in order after the spawner is
		// initialized.
		if (Singleton<MissionManager>.Instance.IsInFTUX)
		{
			SingletonComponent<CodyController>.Instance.Play("TUTO_CH_RACE_02",
															CodyController.eAnimationType.Idle,
															false,
															true);

			SingletonComponent<CodyController>.Instance.Play("TUTO_CH_RACE_03",
															CodyController.eAnimationType.Idle,
															false,
															true);
		}
	}

	//----------------------------------------------------
	public override void Pause()
	{
		base.Pause();
		// The car needs its own pause call on top of the base controller's.
		m_CarContext.Pause();
	}

	//----------------------------------------------------
	public override void Resume()
	{
		base.Resume();
		m_CarContext.Resume();
	}

	/// <summary>
	/// A progress-triggered step, either a background group change or a scripted event, fired once
	/// when the bar count reaches m_NumberOfObstacleToTrigger.
	/// </summary>
	[System.Serializable]
	public class SliceSequence
	{
		public enum eType
		{
			BACKGROUND_CHANGE,
			SCRIPTED_EVENT
		}

		public eType m_Type = eType.BACKGROUND_CHANGE;
		public int m_NumberOfObstacleToTrigger = 3;
		public RaceEvent m_Event = null;

		/// <summary>
		/// Private and without SerializeField, so Unity does not serialize it and each instance
		/// starts not done.
		/// </summary>
		private bool m_IsDone = false;
		public bool IsDone
		{
			get
			{
				return m_IsDone;
			}

			set
			{
				m_IsDone = value;
			}
		}
	}
}
