/*
 * Acts as the main menu's first state. On begin it runs DisasterManager's AB test check and Init,
 * then has the context generate disasters and set up the disaster buttons, the console badge and
 * the socket controller, in that order. Map ambiance is initialized only after all uncompleted
 * disasters have appeared, and it is skipped while a MORBOTS disaster is active unless the last
 * active view was "INFO".
 */
using UnityEngine;

public class MainMenuInitState : MainMenuState
{
	public override void OnBegin()
	{
		base.OnBegin();
		DisasterManager.Instance.ABTestCheck();
		DisasterManager.Instance.Init();
		m_Context.GenerateDisasters();
		m_Context.InitDisasterButtons();
		m_Context.InitConsoleBadge();
		// ConsoleSocketController.Init reads completed types and the payoff from DisasterManager,
		// so it runs after the manager's Init.
		m_Context.ConsoleSocketController.Init();
		if(DisasterManager.Instance.HaveAllUncompletedDisastersAppeared())
		{ 
			InitDisasterGFX();
		}
	}

	private void InitDisasterGFX()
	{
		bool isMorbot = false;
		foreach (Disaster disaster in DisasterManager.Instance.GetActiveDisasters())
		{
			if (disaster.DisasterType == GameEnums.eDisasterType.MORBOTS)
			{
				isMorbot = true;
			}
		}

		// Returning from the "INFO" view overrides the MORBOTS check, so ambiance is initialized
		// even with morbots active.
		if(FlowManager.Instance.LastActiveViewKey == "INFO")
		{
			isMorbot = false;
		}

		if (!isMorbot)
		{
			m_Context.MapAmbiance.Initialize();
		}
	}
}
