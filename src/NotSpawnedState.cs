/*
 * Hides the human after base.OnBegin, because playing a start clip has already made it visible.
 */
using UnityEngine;

public class NotSpawnedState : HumanState
{
	public override void OnBegin ()
	{
		base.OnBegin ();
		m_Human.SetVisible (false);
	}
}
