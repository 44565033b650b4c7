/*
 * Plays an optional mount sound, tells the human it is mounted, then finishes immediately with
 * HOOKED_STATE as the next state.
 */
using UnityEngine;

public class MountingState : HumanState
{

	[SerializeField]
	protected AudioClip m_MountedSFX;

	public override void OnBegin ()
	{
		base.OnBegin ();
		if(m_MountedSFX!=null)
		{
			AudioManager.Instance.PlaySFX(m_MountedSFX);
		}
		m_Human.OnMounted ();
		m_NextStateID = eHumanStateId.HOOKED_STATE;
		m_IsDone = true;
	}
}
