/*
 * Hides the human on entry and raises the context's rescue notification once for each entry into
 * this state.
 */
using UnityEngine;

public class SearchHumanRescuedState : SearchHumanState
{
	#region Methods

	public override void OnBegin() 
	{ 
		base.OnBegin(); 

		m_SearchHumanContext.SetVisible(false);
		m_SearchHumanContext.OnRescued();
	}

	#endregion Methods
}
