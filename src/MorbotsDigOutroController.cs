/*
 * Drives the water outro through a list of transitions, each moving and scaling the water plane
 * from one transform to another while the steam anchor follows. Init chooses the starting step and
 * places the plane there, and TriggerOutro starts the timer, particles, looping sound and voice
 * lines. Each time the timer finishes, the next step starts. After the last step the callback runs
 * once and the loop sound stops.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MorbotsDigOutroController : MonoBehaviour, IOutroController {
	[Serializable]
	public struct sWaterTransition {
		public Transform From;
		public Transform To;
		/// <summary>
		/// Duration handed to the transition timer for this step.
		/// </summary>
		public float timer;
	}

	[SerializeField]
	protected GameObject m_WaterPlane;
	[SerializeField]
	protected Transform m_WaterSteamAnchor;
	[SerializeField]
	protected List<sWaterTransition> m_WaterTransitionSequence = new List<sWaterTransition>();
	[SerializeField]
	protected List<ParticleSystem> m_WaterSteamParticles = new List<ParticleSystem>();

	private Action m_OnOutroDone;
	private int m_SequenceIndex;

	private Timer m_TransitionTimer = new Timer(0.0f, false);
	
	private Vector3 m_FromPosition		= Vector3.zero;
	private Vector3 m_ToPosition		= Vector3.zero;
	private Vector3 m_FromLocalScale	= Vector3.zero;
	private Vector3 m_ToLocalScale		= Vector3.zero;

	/// <summary>
	/// Sets the step TriggerOutro begins from. Example: with four steps, Init(2) plays steps 2 and
	/// 3 only.
	/// </summary>
	public void Init(int initialSequenceIndex = 0) {
		m_SequenceIndex							= initialSequenceIndex;
		m_WaterPlane.transform.position			= m_WaterTransitionSequence[m_SequenceIndex].From.position;	
		m_WaterPlane.transform.localScale		= m_WaterTransitionSequence[m_SequenceIndex].From.localScale;
	}

	public void TriggerOutro(Action OnOutroEventCompleted) {
		m_OnOutroDone								= OnOutroEventCompleted;

		m_TransitionTimer.m_OnUpdate					= OnTimerUpdate;
		m_TransitionTimer.m_OnDone						= OnTimerDone;
		InitTransition();
		m_TransitionTimer.Start(m_WaterTransitionSequence[m_SequenceIndex].timer);

		foreach (ParticleSystem sps in m_WaterSteamParticles) {
			sps.Play();
		}

		AudioManager.Instance.PlayLoopingSFX("TRBGRH_BD_WaterOnMorbots_LOOP", "TRBGRH_BD_WaterOnMorbots_START", "TRBGRH_BD_WaterOnMorbots_LOOP", "TRBGRH_BD_WaterOnMorbots_END");

		SingletonComponent<CodyController>.Instance.Play(new CodyController.sCodyVOData("PAYOFF_MG_BO_01"), CodyController.eAnimationType.Idle, true, true);
		SingletonComponent<CodyController>.Instance.Play(CodyVOs.MORBOT_OUTRO_VOS, CodyController.eAnimationType.Idle);
	}

	protected virtual void Update() {
		// The timer is nulled after the last step, which ends ticking.
		if(m_TransitionTimer != null) {
			m_TransitionTimer.Update();
		}
	}

	protected virtual void OnTimerUpdate() {
		// The steam anchor follows the same path but is not scaled.
		m_WaterPlane.transform.position			= Vector3.Lerp(m_FromPosition, m_ToPosition, m_TransitionTimer.Ratio);
		m_WaterPlane.transform.localScale		= Vector3.Lerp(m_FromLocalScale, m_ToLocalScale, m_TransitionTimer.Ratio);
		m_WaterSteamAnchor.position				= Vector3.Lerp(m_FromPosition, m_ToPosition, m_TransitionTimer.Ratio);
	}

	protected void OnTimerDone() {

		m_SequenceIndex++;
		// Steps past the last one end the sequence; otherwise the next step's endpoints are
		// captured and the timer restarts with its duration.
		if(m_SequenceIndex >= m_WaterTransitionSequence.Count) {
			m_TransitionTimer.Stop();
			m_TransitionTimer = null;
			OnOutroCompleted();
		} else {
			InitTransition();
			m_TransitionTimer.Start(m_WaterTransitionSequence[m_SequenceIndex].timer);
		}
	}

	protected virtual void OnOutroCompleted() {
		m_OnOutroDone();
		m_OnOutroDone = null;

		AudioManager.Instance.StopLoopingSFX("TRBGRH_BD_WaterOnMorbots_LOOP", false);
	}

	/// <summary>
	/// Endpoints are copied when a step starts, so each lerp runs between the values the transforms
	/// had at that moment.
	/// </summary>
	protected void InitTransition() {
		m_FromPosition		= m_WaterTransitionSequence[m_SequenceIndex].From.position;
		m_ToPosition		= m_WaterTransitionSequence[m_SequenceIndex].To.position;
		m_FromLocalScale	= m_WaterTransitionSequence[m_SequenceIndex].From.localScale;
		m_ToLocalScale		= m_WaterTransitionSequence[m_SequenceIndex].To.localScale;
	}
}
