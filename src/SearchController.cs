/*
 * Runs the search minigame. Once the humans controller finishes its init, it spawns five hidden
 * humans and gives each one its movement path, peek animation and facing from its parent objects.
 * It also hooks each human's state callbacks to hint timing, progress and rescue handling. Touch
 * input is passed to the search context, which calls StartMiniGameOutro when all humans are found.
 * A hint timer restarts after untargets, rescues and hints; when it runs out, a random unrescued
 * human calls for help. OnInitCompleted calls base.Initialize last, Begin starts the hint timer,
 * and PlayOutro stops it before switching the context to its outro state.
 */
using UnityEngine;
using System.Collections.Generic;

public class SearchController : MinigameController
{
	#region Variables

	/// <summary>
	/// Used both as the spawn count and as the progression bar's total, so the bar fills exactly
	/// when every spawned human has moved.
	/// </summary>
	protected const int HUMAN_COUNT_TO_RESCUE = 5;
	protected const float HINT_TIME = 7f;
	protected const float HINT_MIN_DURATION = 5f; // Minimum hint time when reduced
	/// <summary>
	/// Used as the hint's z position, while x and y come from the chosen human's waist anchor.
	/// </summary>
	protected const float HINT_OFFSET = -850f;

	#region Serializable

	[SerializeField]
	protected SearchVFXHandler m_VfxHandler;

	[SerializeField]
	protected ProgressionBar m_ProgressionBar;

	[SerializeField]
	protected ChaseSearchContext m_SearchContext;

	[SerializeField]
	protected HumansController m_HumanController;

	[SerializeField]
	protected TapHint m_Hint;

	#endregion Serializable

	/// <summary>
	/// Starts at 7 seconds. OnHumanRescued shortens it by 1 second per rescue, down to 5.
	/// </summary>
	private Timer m_HintTimer = new Timer(HINT_TIME);

	#endregion Variables

	#region Properties

	public HumansController CurrentHumanController
	{
		get{ return m_HumanController; }
	}

	#endregion Properties

	#region Methods

	// Initialize directly when no view is running the flow
	private void Start()
	{
		// Without a current view, nothing else starts the flow, so the scene initializes itself.
		if(SingletonComponent<FlowManager>.Instance.CurrentView == null)
		{
			Initialize();
		}
	}

	public override void Initialize()
	{
		// Init completes through the callback, so the rest of the setup waits for OnInitCompleted.
		m_HumanController.Init(OnInitCompleted);
	}

	public void StartMiniGameOutro()
	{
		// Without a current state there is nothing to end, so the call does nothing.
		if(m_MinigameContext.CurrentState != null)
		{
			m_MinigameContext.CurrentState.IsDone = true;
		}
	}

	#region Abstract Implementation

	public override void OnMinigameEnded()
	{
		base.OnMinigameEnded();

		// Stop civilian loop VO
		if(AudioManager.Instance.IsLoopingSFXPlaying("TRBGRH_CR_CivilianIntroSteps_LOOP"))
		{
			AudioManager.Instance.StopLoopingSFX("TRBGRH_CR_CivilianIntroSteps_LOOP", false);
		}
	}

	#endregion Abstract Implementation

	#region MonoBehaviour

	// Update is called once per frame
	protected void Update()
	{
		m_HintTimer.Update();
	}

	#endregion MonoBehaviour

	#region EVENT LISTENER

	protected void OnHumanTargeted()
	{
		// Reset (rather than Start) keeps a hint from firing while the player already holds a
		// human in the light.
		m_HintTimer.Reset();
		m_Hint.StopHint();
	}

	protected void OnHumanUntargeted()
	{
		// Losing the target restarts the countdown, so a hint can come again after the current
		// timer length.
		m_HintTimer.Start();
	}

	protected void OnHumanFollowPath()
	{
		m_HintTimer.Reset();
		m_ProgressionBar.AddSuccess();
	}

	protected void OnHumanRescued()
	{
		// Each rescue cuts the delay by one second, clamped to 5–7: it goes 7 → 6 → 5, then stays
		// at 5.
		m_HintTimer.StartTime = Mathf.Clamp(m_HintTimer.StartTime - 1f, HINT_MIN_DURATION, HINT_TIME);
		m_HintTimer.Start();

		if(!SingletonComponent<CodyController>.IsInstanceNull)
		{
			SingletonComponent<CodyController>.Instance.Play(CodyVOs.m_CongratulationVOs.ToArray(), CodyController.eAnimationType.Idle, true, true);
		}
	}

	protected void OnHintTimerDone()
	{
		// If this list is empty, no hint is shown, but the timer below still restarts, so the
		// check repeats each period.
		List<HumanContext> humans = m_HumanController.GetAllUnRescuedSpawedHuman(true);
		if(humans.Count > 0)
		{
			// Get random human target among the hidden ones
			int humanTargetIndex = Random.Range(0, humans.Count);
			humans[humanTargetIndex].PlayHelpVO();
			m_Hint.StartHint(new Vector3(humans[humanTargetIndex].WaistAnchor.position.x, humans[humanTargetIndex].WaistAnchor.position.y, HINT_OFFSET));
		}

		// Restarting here makes hints repeat on every timer period until a human is targeted or
		// the outro stops the timer.
		m_HintTimer.Start();
	}

	protected void OnInitCompleted()
	{
		// Place humans but without light(hidden)
		m_HumanController.Spawn(eHumanStateId.HIDDEN_STATE, HUMAN_COUNT_TO_RESCUE);

		foreach(HumanContext humanContext in m_HumanController.Humans)
		{
			// Find movement paths
			MovementPath path = humanContext.gameObject.GetComponentInParent<MovementPath>();
			// GetComponentInParent also checks the human's own object, so a path on the human or
			// on any ancestor is used.
			if(path != null)
			{
				((humanContext.GetState(eHumanStateId.MOVE_STATE)) as MoveState).Path = path;
			}

			// Set Spawn Animation
			SearchSpawnAnchor anchor = humanContext.GetComponentInParent<SearchSpawnAnchor>();
			// Humans with no spawn anchor above them keep their default looping clip and
			// orientation.
			if(anchor != null)
			{
				((humanContext.GetState(eHumanStateId.TARGET_STATE)) as TargetedState).LoopingAnimationClipId = anchor.GetPeakAnimationID();

				if(anchor.AnimationDirection == SearchSpawnAnchor.eAnimationDirection.RIGHT)
				{
					humanContext.AnimationController.SetOrientation(PuppetAnimation.eDirections.SOUTH_EAST);
				}
				else
				{
					humanContext.AnimationController.SetOrientation(PuppetAnimation.eDirections.SOUTH_WEST);
				}

				// The animation controller is turned off only after the orientation is set, so the
				// human stays posed in that facing.
				humanContext.AnimationController.IsActive = false;
			}

			// Hook events for score and VFX
			(humanContext.GetState(eHumanStateId.TARGET_STATE) as TargetedState).m_OnHumanTargeted= OnHumanTargeted;
			(humanContext.GetState(eHumanStateId.TARGET_STATE) as TargetedState).m_OnHumanUntargeted = OnHumanUntargeted;

			(humanContext.GetState(eHumanStateId.MOVE_STATE) as MoveState).m_OnHumanMovementStarted = OnHumanFollowPath;

			// This uses += so other rescue listeners on the human keep working; the controller
			// only adds itself here.
			humanContext.m_OnRescuedDelegate += OnHumanRescued;
		}

		// Setup Progression bar
		m_ProgressionBar.Init(HUMAN_COUNT_TO_RESCUE);

		// Setup Update context
		m_SearchContext.Init();

		// Hook events for game end
		m_SearchContext.m_OnAllHumansFound = StartMiniGameOutro;

		// Init vfx
		m_VfxHandler.Init();

		// Setup hint timer
		m_HintTimer.IsHandlingPauseManager = true;
		// The callback is set here, but the timer is not started until Begin.
		m_HintTimer.m_OnDone = OnHintTimerDone;

		// This should be last to catch VO after its setup
		base.Initialize();
	}

	#region TOUCH

	public override bool OnTouchBegan(TouchEvent evt)
	{
		m_SearchContext.OnTouchBegan(evt);

		// Always returns true, so every touch that begins is claimed by this minigame.
		return true;
	}

	public override void OnTouchMoved(TouchEvent evt)
	{
		m_SearchContext.OnTouchMoved(evt);
	}

	public override void OnTouchEnded(TouchEvent evt)
	{
		m_SearchContext.OnTouchEnded(evt);
	}

	#endregion TOUCH

	public override void PlayIntro()
	{
		base.PlayIntro();

		SingletonComponent<CodyController>.Instance.Play(CodyVOs.m_SearchIntroVOs[MissionManager.Instance.CurrentDisaster], CodyController.eAnimationType.Idle, true, true);
	}

	public override void PlayOutro()
	{
		base.PlayOutro();

		m_HintTimer.Stop();
		// Clearing the callback as well as stopping the timer means no help VO or hint can start
		// during the outro.
		m_HintTimer.m_OnDone = null;

		(m_SearchContext.GetState(eChaseSearchStateId.OUTRO_STATE) as ChaseSearchOutroState).m_OnOutroDone = OnOutroDone;
		// The callback is assigned before switching state, so it is in place when the outro state
		// begins.
		m_SearchContext.SetCurrentState(eChaseSearchStateId.OUTRO_STATE);
	}

	protected virtual void OnOutroDone()
	{
		// Ends the minigame's current state once the search context's outro finishes.
		m_MinigameContext.CurrentState.IsDone = true;
	}

	#endregion EVENT LISTENER

	public override void Begin()
	{
		base.Begin();

		// Civilian hints action
		m_HintTimer.Start();
	}

	#endregion Methods
}
