/*
 * Lifts a morbot in a chain of callbacks. The helicopter is tweened above the current morbot, the
 * morbot is switched to its pull state, and a pull timer runs. When the timer ends, the morbot is
 * parented under the human anchor and the state returns to idle.
 */
using UnityEngine;
using System.Collections;

public class HelicopterLiftingMorbotState : HelicopterLiftingState {

	protected const float MOVE_TO_MORBOTS_TIME = .45f;
    protected Timer m_PullTimer = new Timer(0f);
	protected const float PULL_MORBOTS_TIME = 0.6f;

	public override void UpdateState()
	{
		base.UpdateState();
		// The pull timer advances only here, so OnMorbotLifted can fire only while this state is
		// being updated.
		m_PullTimer.Update();
	}

	protected override void MoveHelicopterOnTopOfHuman ()
	{
		m_HelicopterContext.Morbot.SetCurrentState (eMorbotsLiftStateId.NEARPULL_STATE);
		Hashtable hash = new Hashtable();
		// The target y is the morbot's y plus the helicopter-to-dropped-hook distance; for
		// example, morbot y 1 and distance 4 give y 5.
		hash.Add("position", new Vector3 (m_HelicopterContext.Morbot.transform.position.x, m_HelicopterContext.Morbot.transform.position.y + m_HelicopterContext.DistanceBetweenTransformAndHookDroppedAnchor (), m_HelicopterContext.transform.position.z));
		hash.Add("time", MOVE_TO_MORBOTS_TIME);
		hash.Add("easetype", iTween.EaseType.easeInOutQuad);
		// iTween finds this callback by its name on this gameObject, so renaming the method breaks
		// the chain.
		hash.Add("oncomplete", "OnHelicopterOnTopOfMorbot");
		hash.Add("oncompletetarget", gameObject);
		iTween.MoveTo(m_HelicopterContext.gameObject, hash);
	}

	protected virtual void OnHelicopterOnTopOfMorbot()
	{
		m_HelicopterContext.Morbot.SetCurrentState (eMorbotsLiftStateId.PULL_STATE);
        m_PullTimer.m_OnDone = OnMorbotLifted;
        m_PullTimer.Start(PULL_MORBOTS_TIME);

        AudioManager.Instance.PlaySFX("TRBGRH_BL_MorbotsMagnetOn");
	}

	protected virtual void OnMorbotLifted()
	{
		m_HelicopterContext.Morbot.transform.parent = m_HelicopterContext.HumanAnchor;
		m_HelicopterContext.Morbot.transform.localPosition = Vector3.zero;
		m_HelicopterContext.Morbot.transform.localEulerAngles = Vector3.zero;
		m_HelicopterContext.Morbot.SetCurrentState (eMorbotsLiftStateId.HOOKED_STATE);
		m_HelicopterContext.OnMorbotLifted ();
		m_HelicopterContext.LiftController.ShowGPSArrow();
        m_NextStateID = eHelicopterStateId.IDLE_STATE;
        m_IsDone = true;
	}
}
