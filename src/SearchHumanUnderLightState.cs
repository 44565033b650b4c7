/*
 * Fills the human's shine ratio while the light is on it and drains it when the light leaves. A
 * full ratio sends the human escaping; an empty ratio returns it to idle.
 */
using UnityEngine;

public class SearchHumanUnderLightState : SearchHumanState
{
	#region Variables

	protected const float SHINING_SPEED = 1f;
	protected const float NOT_SHINING_SPEED = 1f;

	#endregion Variables

	#region Methods

	public override void OnLightShining()
	{
		base.OnLightShining();

		m_SearchHumanContext.ShinedRatio += SHINING_SPEED * Time.deltaTime;
		if(m_SearchHumanContext.ShinedRatio == 1f)
		{
			OnFound();
		}
	}

	public override void OnLightNotShining()
	{
		base.OnLightNotShining();

		// At 1 per second, a human that is half lit (0.5) drops back to idle after half a second
		// without light.
		m_SearchHumanContext.ShinedRatio -= SHINING_SPEED * Time.deltaTime;
		if(m_SearchHumanContext.ShinedRatio == 0f)
		{
			m_NextStateID = eSearchHumanStateId.IDLE_STATE;
			m_IsDone = true;
		}
	}

	protected virtual void OnFound()
	{
		m_NextStateID = eSearchHumanStateId.ESCAPING_STATE;
		m_IsDone = true;
	}

	#endregion Methods
}
