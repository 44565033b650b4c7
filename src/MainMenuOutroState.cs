using UnityEngine;

/// <summary>
/// Hide Panels and dispatches an event (through the context) when done. 
/// </summary>
public class MainMenuOutroState : MainMenuState
{
	#region var

	protected int m_PanelsMoved = 0;

	#endregion

	#region override funcs

	public override void OnBegin()
	{
		base.OnBegin();

		HidePanels();
	}

	#endregion

	protected virtual void HidePanels()
	{
		m_Context.SettingsPanel.Hide();

		foreach (UIPanel panel in m_Context.Panels)
		{
			// Each panel reports once when its hide animation completes; any earlier
			// subscription is removed first, so entering this state again adds no second one.
			panel.PanelAnimationComplete -= OnPanelsHidden;
			panel.PanelAnimationComplete += OnPanelsHidden;
			panel.Hide();
		}

		AudioManager.Instance.PlaySFX("TRBGRH_Haz_PanelsOut");
	}

	protected virtual void OnPanelsHidden(bool isHidden)
	{
		if (isHidden)
		{
			m_PanelsMoved++;
			// The outro event fires only when every panel has reported hidden; the counter is
			// reset so a later outro counts from zero.
			if (m_PanelsMoved == m_Context.Panels.Count)
			{
				m_PanelsMoved = 0;

				if (m_Context.m_OnOutroEnd != null)
				{
					m_Context.m_OnOutroEnd();
				}
			}
		}
	}
}
