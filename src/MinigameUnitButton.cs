/*
 * A button that picks a disaster and hazard and then runs the base ActionUIButton fire behaviour.
 * The disaster and hazard come from the two serialized enum fields set on the button.
 */
using UnityEngine;

/*=================================================================================================*/
public class MinigameUnitButton : ActionUIButton 
{
	//------------------------------------------
	#region ATTRIBUTES

	//------------------------------------------
	[SerializeField]
	private GameEnums.eDisasterType m_Desaster;

	//------------------------------------------
	[SerializeField]
	private GameEnums.eHazardType m_Hazard;
		
	#endregion
	//------------------------------------------

	//------------------------------------------
	#region METHODS
	
	public override void OnButtonFire() 
	{
		// The disaster is set first, because the hazard is applied to CurrentDisaster and must
		// reach the newly selected disaster.
		DisasterManager.Instance.SetCurrentDisaster(m_Desaster);
		DisasterManager.Instance.CurrentDisaster.SetCurrentHazard(m_Hazard);

		base.OnButtonFire();
	}
		
	#endregion
	//------------------------------------------
}
