/*
 * Hides the human's sprite when this state begins.
 */
using UnityEngine;

public class SearchHumanNonVisibleState : SearchHumanState
{
	#region Methods

	public override void OnBegin() 
	{ 
		base.OnBegin(); 

		m_SearchHumanContext.SetVisible(false);
	}

	#endregion Methods
}
