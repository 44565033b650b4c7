using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// View of the hazard map: a HazardButton for each hazard of the current mission. The hazard just
/// played gets its payoff first; once every hazard is completed the mission is completed and the
/// disaster map opens. Back leaves the mission for the disaster map.
/// </summary>
public class HazardMapView : View
{
	[SerializeField]
	protected List<HazardButton> m_HazardButtons = new List<HazardButton>();
	[SerializeField]
	protected HazardMapPayoffController m_PayoffController;
	[SerializeField]
	protected UIButton m_BackButton;

	protected override void Awake()
	{
		base.Awake();
		m_BackButton.ButtonFiredResponse += OnBackButtonFired;
	}

	protected override void StartOpeningSequence()
	{
		base.StartOpeningSequence();

		Hazard hazard = MissionManager.Instance.CurrentMission.LastPlayedHazard;
		if (hazard == null || !hazard.IsCompleted || hazard.IsCompletionShown || m_PayoffController == null
			|| !m_PayoffController.StartPayoff(hazard, OnPayoffCompleted))
		{
			OnPayoffCompleted();
		}
	}

	protected virtual void OnPayoffCompleted()
	{
		Hazard hazard = MissionManager.Instance.CurrentMission.LastPlayedHazard;
		if (hazard != null && hazard.IsCompleted)
		{
			hazard.IsCompletionShown = true;
		}

		if (MissionManager.Instance.CurrentMission.IsCompleted)
		{
			MissionManager.Instance.OnMissionCompleted();
			FlowManager.Instance.TriggerAction("GO_TO_MAIN_MENU");
			return;
		}

		ShowHazardButtons();
	}

	protected virtual void OnBackButtonFired()
	{
		if (FlowManager.Instance.TriggerAction("GO_TO_MAIN_MENU"))
		{
			m_BackButton.ButtonFiredResponse -= OnBackButtonFired;
		}
	}

	protected virtual void ShowHazardButtons()
	{
		List<Hazard> hazards = MissionManager.Instance.CurrentMission.Hazards;
		for (int i = 0; i < m_HazardButtons.Count; i++)
		{
			m_HazardButtons[i].gameObject.SetActive(i < hazards.Count);
			if (i < hazards.Count)
			{
				m_HazardButtons[i].Show(hazards[i]);
				m_HazardButtons[i].SetEnabled(!hazards[i].IsCompleted);
			}
		}
	}
}
