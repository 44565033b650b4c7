/*
 * Shows the human on entry and moves to the under-light state as soon as the light reaches it.
 */
using UnityEngine;

public class SearchHumanIdleState : SearchHumanState
{
	#region Methods

	public override void OnBegin() 
	{ 
		base.OnBegin(); 

		m_SearchHumanContext.SetVisible(true);
	}

	public override void OnLightShining() 
	{ 
		base.OnLightShining();

		m_NextStateID = eSearchHumanStateId.UNDER_LIGHT_STATE;
		m_IsDone = true;
	}

	
	#endregion Methods
}
