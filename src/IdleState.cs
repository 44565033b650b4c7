/*
 * Keeps the human visible and, when targeted, finishes with TARGET_STATE as the next state.
 */
using UnityEngine;

public class IdleState : HumanState
{
	public override void OnBegin ()
	{
		base.OnBegin ();
		m_Human.SetVisible (true);
	}

	public override void OnTargeted ()
	{
		base.OnTargeted ();
		m_NextStateID = eHumanStateId.TARGET_STATE;
		m_IsDone = true;
	}
}
