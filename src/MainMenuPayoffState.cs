using RescueBots.Scenes.DisasterMap.Payoff;
using UnityEngine;

/// <summary>
/// Handles the payoff sequence if one is triggered.
/// </summary>
public class MainMenuPayoffState : MainMenuState
{
	#region override funcs

	public override void OnBegin()
	{
		base.OnBegin();

		// If there's a Payoff to show, play it
		if (Singleton<MissionManager>.Instance.IsInPayoff)
		{
			// The progress bar calls back when the payoff ends; the state stays running until
			// then.
			m_Context.ProgressBar.StartPayoffSequence(OnPayoffComplete);
		}
		else
		{
			m_IsDone = true;
		}
	}
	#endregion

	private void OnPayoffComplete()
	{
		Telemetry.Disaster_Payoff_Completed(Singleton<MissionManager>.Instance.CurrentDisasterName);

		m_Context.OnPayoffComplete();

		m_IsDone = true;
	}
}
