/*
 * Race active state that holds a morbots controller reference but adds no behaviour.
 */
using UnityEngine;

public class RaceMorbotsActive : MinigameActiveState
{
	[SerializeField] protected MorbotsController m_MorbotsController;

	public override void OnBegin()
	{
		base.OnBegin();
	}
}
