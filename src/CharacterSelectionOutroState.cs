/*
 * Turns off touches and music, then rolls out every CharacterSelectionBot under the light spot
 * anchor while counting them. The last roll-out to finish turns touches back on and triggers
 * GO_TO_ROLL_OUT.
 */
using UnityEngine;

public class CharacterSelectionOutroState : CharacterSelectionState
{
	int m_WaitingOnBotAnimations;

	public override void OnBegin()
	{
		base.OnBegin();

		TouchManager.Instance.IsHandlingTouches = false;

		AudioManager.Instance.StopMusic();

		m_WaitingOnBotAnimations = 0;

		CharacterSelectionBot[] lSelectedBots = m_CharacterSelectionContext.LightSpotsAnchor.GetComponentsInChildren<CharacterSelectionBot>();
		for (int i = 0; i < lSelectedBots.Length; ++i)
		{
			++m_WaitingOnBotAnimations;
			lSelectedBots[i].m_OnRollOutAnimationDone = OnRollOutAnimationDone;
			lSelectedBots[i].RollOut();
		}
	}

	protected virtual void OnRollOutAnimationDone()
	{
		--m_WaitingOnBotAnimations;
		if (m_WaitingOnBotAnimations == 0)
		{
			TouchManager.Instance.IsHandlingTouches = true;
			FlowManager.Instance.TriggerAction("GO_TO_ROLL_OUT");
		}
	}
}
