/*
 * On begin, sends the helicopter in automatic mode through the GOTO state to the target anchor's x
 * and y, keeping its depth, then marks itself done. Subclasses may override MoveHelicopter.
 */
using UnityEngine;

public class HelicopterOutroState : HelicopterState {

	[SerializeField]
	protected Transform m_TargetAnchor;

	public override void OnBegin()
    {
		base.OnBegin();
		MoveHelicopter ();
	}

	protected virtual void MoveHelicopter ()
	{
		HelicopterGoToState goTo = m_HelicopterContext.GetState(eHelicopterStateId.GOTO_STATE) as HelicopterGoToState;
		goTo.IsAutomatic = true;
		goTo.Target = new Vector3 (m_TargetAnchor.position.x, m_TargetAnchor.position.y, m_HelicopterContext.transform.position.z);
		m_NextStateID = eHelicopterStateId.GOTO_STATE;
		m_IsDone = true;
	}
}
