/*
 * Sets visibility from m_HideOnStart after the start clip has shown the human, then reports the
 * rescue to it.
 */
using UnityEngine;

public class RescuedState : HumanState
{
	[SerializeField]
	protected bool m_HideOnStart;

	public override void OnBegin ()
	{
		base.OnBegin ();
		m_Human.SetVisible (!m_HideOnStart);
		m_Human.OnRescued ();
	}
}
