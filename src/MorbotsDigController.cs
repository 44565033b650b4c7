/*
 * Dig minigame variant. Initialize starts the heatwave spraying, places the water plane at its
 * starting step and starts the chase intro and the helicopter patrol. Until the outro, the spray
 * is re-aimed at the anchor every frame. PlayOutro switches the heatwave and chase to their outro
 * states and starts a pause-aware timer, and the base outro runs only when that timer finishes.
 */
using UnityEngine;

public class MorbotsDigController : DigMinigameController {
	/// <summary>
	/// Step of the water sequence at which the outro controller starts.
	/// </summary>
	private const int  WATER_IN_HOLE_INITIAL_SEQUENCE_INDEX = 2;
	protected const float OUTRO_TIME = 3.33f;

	[SerializeField]
	protected MorbotsDigOutroController m_OutroController;

	[SerializeField]
	protected HeatwaveSprayContext m_Heatwave;
	[SerializeField]
	protected Transform m_HeatwaveTargetAnchor;

	[SerializeField]
	protected ChaseSearchContext m_Chase;
	[SerializeField]
	protected iTweenPath m_ChasePatrolPath;

	[SerializeField]
	protected HelicopterContext m_Helicopter;

	protected bool m_IsInOutro;

	protected Timer m_OutroTimer = new Timer(OUTRO_TIME, false);

	public override void Initialize() {
		base.Initialize();

		m_Heatwave.SetCurrentState(eHeatwaveSprayStateId.SPRAYING_STATE);
		m_Heatwave.Spray(m_HeatwaveTargetAnchor.position);

		m_OutroController.Init(WATER_IN_HOLE_INITIAL_SEQUENCE_INDEX);

		ChaseSearchIntroState chaseIntroState = m_Chase.GetState(eChaseSearchStateId.INTRO_STATE) as ChaseSearchIntroState;
		// Wired before the state is entered, so the end of the intro starts the patrol.
		chaseIntroState.OnStateDone = OnChaseIntroDone;

		m_Chase.SetCurrentState(eChaseSearchStateId.INTRO_STATE);
		m_Chase.InitForPatrol();

		m_Helicopter.InitForPatrol();

		m_OutroTimer.IsHandlingPauseManager		= true;
		m_OutroTimer.m_OnDone = OnOutroTimerCompleted;
	}

	protected virtual void Update() {
		if (!m_IsInOutro) {
			m_Heatwave.Spray(m_HeatwaveTargetAnchor.position);
		} else {
			// The timer is only ticked during the outro, so OnOutroTimerCompleted fires about
			// OUTRO_TIME seconds after PlayOutro.
			m_OutroTimer.Update();
		}
	}

	public override void PlayOutro() {
		m_IsInOutro = true;
		m_OutroTimer.Start();

		m_Heatwave.SetCurrentState(eHeatwaveSprayStateId.PAYOFF_STATE);

		m_Chase.StopPatrol();
		m_Chase.SetCurrentState(eChaseSearchStateId.OUTRO_STATE);

	}

	protected virtual void OnChaseIntroDone() {
		m_Chase.Patrol(m_ChasePatrolPath);
	}

	protected virtual void OnOutroTimerCompleted() {
		base.PlayOutro();
	}
}
