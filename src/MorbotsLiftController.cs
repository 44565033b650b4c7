/*
 * Runs the morbot version of the lift game, in which a heatwave sprays hurt morbots on a timed
 * cycle. A single timer alternates between a wait phase and a spray phase by swapping its m_OnDone
 * callback; each phase lasts a random 1 to 3 seconds. Lifting a morbot ends the current spray if
 * it was the target and starts the chase patrol if needed. Once no morbot is still hurt, it stops
 * the cycle and sets the heatwave to its payoff state.
 */
using System.Collections.Generic;
using UnityEngine;

public class MorbotsLiftController : LiftController
{
	protected const float MIN_TIME_SPRAY_OR_WAIT = 1f;
    protected const float MAX_TIME_SPRAY_OR_WAIT = 3f;
    protected const float HEATWAVE_FIRST_DELAY = 4f;
	protected const string LOOP_SFX_PREFIX = "TRBGRH_BL_MorbotsElectrified_";
	protected const string LOOP_SFX_SUFFIX = "_LOOP";

	[SerializeField]
	protected HeatwaveSprayContext m_Heatwave;

	protected MorbotsLiftContext m_SelectedMorbot;
	/// <summary>
	/// Shared by both phases. Whichever Restart method ran last decides whether expiry starts a
	/// spray or stops one.
	/// </summary>
	protected Timer m_HeatwaveTimer = new Timer (0);

	[SerializeField]
	protected ChaseSearchContext m_Chase;
	[SerializeField]
	protected iTweenPath m_ChasePatrolPath;
	protected List<MorbotsLiftContext> m_MorbotsForRandom = new List<MorbotsLiftContext> ();

	protected override void Update ()
	{
		base.Update ();
		m_HeatwaveTimer.Update ();
	}

	public override void Initialize ()
	{
		base.Initialize ();
		m_MiniGameCameraHandler.Follow (m_HelicopterContext.gameObject, float.MaxValue);
		PlayElectrifiedSFX ();
		m_Chase.SetCurrentState (eChaseSearchStateId.INTRO_STATE);
		m_Chase.InitForPatrol ();
	}

	public override void OnIntroCompleted ()
    {
		m_MiniGameCameraHandler.Follow (m_HelicopterContext.gameObject, float.MaxValue);
		m_Heatwave.SetCurrentState (eHeatwaveSprayStateId.IDLE_STATE);

		m_HeatwaveTimer.IsHandlingPauseManager 	= true;
		// The cycle begins with a wait phase, so the first spray comes 1 to 3 seconds after the
		// intro.
		RestartWaitForSprayTimer ();
    }

	public override void OnMorbotLifted ()
	{
		base.OnMorbotLifted ();
		// Ending the spray early also restarts the wait phase, which replaces the spray timer's
		// callback.
		if (m_HelicopterContext.Morbot == m_SelectedMorbot) {
			OnSprayDone ();
		}

		if (!m_Chase.IsPatrolling) {
			m_Chase.Patrol (m_ChasePatrolPath);
		}

		// Every morbot has left HURT_STATE, so the spray cycle ends for good.
		if (AreAllMorbotsHookedOrDropped ()) {
			StopSpray ();
			m_HeatwaveTimer.Stop ();
			m_Heatwave.SetCurrentState (eHeatwaveSprayStateId.PAYOFF_STATE);
		}
	}

	protected virtual void RestartSprayTimer ()
	{
		m_HeatwaveTimer.m_OnDone = OnSprayDone;
        m_HeatwaveTimer.Start (Random.Range (MIN_TIME_SPRAY_OR_WAIT, MAX_TIME_SPRAY_OR_WAIT));
	}

	protected virtual void OnSprayDone ()
	{
		StopSpray ();
		RestartWaitForSprayTimer ();
	}

	protected virtual void RestartWaitForSprayTimer ()
	{
		m_HeatwaveTimer.m_OnDone = OnWaitDone;
        m_HeatwaveTimer.Start (Random.Range (MIN_TIME_SPRAY_OR_WAIT, MAX_TIME_SPRAY_OR_WAIT));
	}

	protected virtual void OnWaitDone ()
	{
		StartSpray ();
		RestartSprayTimer ();
	}

	protected virtual void StartSpray ()
	{
		SelectRandomTarget ();
		if (m_SelectedMorbot != null) {
			m_Heatwave.SetCurrentState (eHeatwaveSprayStateId.SPRAYING_STATE);
			m_Heatwave.Spray (m_SelectedMorbot.transform.position);
			m_Heatwave.PlaySpraySfx (1);
		}
	}

	protected virtual void StopSpray ()
	{
		m_Heatwave.SetCurrentState (eHeatwaveSprayStateId.IDLE_STATE);
		m_Heatwave.StopSpray ();
		m_Heatwave.StopSpaySfx ();
	}

	/// <summary>
	/// Chooses only among morbots in HURT_STATE and avoids the previous target when another choice
	/// exists. For example, with hurt morbots A and B and A last selected, B is always chosen,
	/// while a lone hurt A is picked again. With none hurt, the target becomes null and StartSpray
	/// does nothing.
	/// </summary>
	protected virtual void SelectRandomTarget ()
	{
		m_MorbotsForRandom.Clear ();
		m_MorbotsForRandom.AddRange (m_Morbots);
		foreach (MorbotsLiftContext morbot in m_Morbots) {
			if (morbot.CurrentState.StateId != eMorbotsLiftStateId.HURT_STATE) {
				m_MorbotsForRandom.Remove (morbot);
			}
		}

		if (m_MorbotsForRandom.Count > 0) {
			if (m_MorbotsForRandom.Count > 1 && m_SelectedMorbot != null) {
				m_MorbotsForRandom.Remove (m_SelectedMorbot);
			}
			m_SelectedMorbot = m_MorbotsForRandom [Random.Range (0, m_MorbotsForRandom.Count)];
		} else {
			m_SelectedMorbot = null;
		}
	}

	/// <summary>
	/// Returns true when no morbot is in HURT_STATE, including when the list is empty.
	/// </summary>
	protected virtual bool AreAllMorbotsHookedOrDropped ()
	{
		foreach (MorbotsLiftContext morbot in m_Morbots) {
			if (morbot.CurrentState.StateId == eMorbotsLiftStateId.HURT_STATE) {
				return false;
			}
		}

		return true;
	}

	protected virtual void PlayElectrifiedSFX ()
	{
		// The integer overload of Random.Range excludes its upper bound, so the loop variant
		// number is 1, 2 or 3.
		string loopSfx = LOOP_SFX_PREFIX + Random.Range(1, 4).ToString() + LOOP_SFX_SUFFIX;
		AudioManager.Instance.PlayLoopingSFX(
			"TRBGRH_BL_MorbotsElectrified_START", "TRBGRH_BL_MorbotsElectrified_START", 
			loopSfx, "TRBGRH_BL_MorbotsElectrified_END", 1f);
	}
}
