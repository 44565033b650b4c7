/*
 * Plays the opening animation of the selection screen. Each PanelGroup shows its panels together
 * and calls back once every panel has reported its animation done, and ShowNextGroup chains the
 * groups by passing itself as that callback. After the last group, the play button panel is shown
 * if there is one, and the state marks itself done. OnEnd then tells the context that the opening
 * is complete, which hooks up back handling.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CharacterSelectionIntroState : CharacterSelectionState
{
	[Serializable]
	public class PanelGroup
	{
		[SerializeField] List<UIPanel> m_UIPanels = new List<UIPanel>();

		[SerializeField] AudioClip m_PanelSFX;

		/// <summary>
		/// Panels whose show animation has not yet reported back.
		/// </summary>
		int m_WaitingOnPanels;

		Action m_OnAnimationComplete;

		/// <summary>
		/// True if any panel has an active UIButton child; otherwise the group's sound is skipped.
		/// </summary>
		bool IsActiveInScene
		{
			get
			{
				UIButton uiButton = null;
				for (int i = 0; i < m_UIPanels.Count; ++i)
				{
					uiButton = m_UIPanels[i].gameObject.GetComponentInChildren<UIButton>();
					if (uiButton != null && uiButton.gameObject.activeInHierarchy)
					{
						return true;
					}
				}

				return false;
			}
		}

		public void ShowPanels(Action onAnimationComplete)
		{
			// An empty group completes at once, so the chain moves on.
			if (m_UIPanels.Count == 0)
			{
				onAnimationComplete();
				return;
			}

			m_OnAnimationComplete = onAnimationComplete;

			if (m_PanelSFX != null && IsActiveInScene)
			{
				AudioManager.Instance.PlaySFX(m_PanelSFX);
			}

			for (int i = 0; i < m_UIPanels.Count; ++i)
			{
				++m_WaitingOnPanels;
				m_UIPanels[i].PanelAnimationComplete = OnPanelAnimationComplete;
				m_UIPanels[i].Show();
			}
		}

		void OnPanelAnimationComplete(bool isHidden)
		{
			--m_WaitingOnPanels;
			if (m_WaitingOnPanels == 0)
			{
				if (m_OnAnimationComplete != null)
				{
					m_OnAnimationComplete();
					m_OnAnimationComplete = null;
				}
			}
		}
	}

	[SerializeField] List<PanelGroup> m_PanelGroups = new List<PanelGroup>();

	int m_CurrentGroupIndex;

	public override void OnBegin()
	{
		base.OnBegin();
		m_CurrentGroupIndex = 0;
		ShowNextGroup();
	}

	public override void OnEnd()
	{
		base.OnEnd();
		m_CharacterSelectionContext.OnOpeningSequenceCompleted();
	}

	public override string GetNextStateId()
	{
		return eCharacterSelectionStateId.EQUIP_STATE;
	}

	void ShowNextGroup()
	{
		if (m_CurrentGroupIndex >= m_PanelGroups.Count)
		{
			OnPanelGroupsShowing();
		}
		else
		{
			// The index moves forward before ShowPanels, because an empty group calls back
			// synchronously. With two groups, the index goes 1, 2, and then the bounds check ends
			// the chain.
			++m_CurrentGroupIndex;
			m_PanelGroups[m_CurrentGroupIndex - 1].ShowPanels(ShowNextGroup);
		}
	}

	void OnPanelGroupsShowing()
	{
		if (m_CharacterSelectionContext.PlayButtonPanel != null)
		{
			m_CharacterSelectionContext.PlayButtonPanel.PanelAnimationComplete = OnPlayButtonPanelShowing;
			m_CharacterSelectionContext.PlayButtonPanel.Show();

			AudioManager.Instance.PlaySFX("TRBGRH_CSel_InPanelDown");
		}
		else
		{
			OnPlayButtonPanelShowing(true);
		}
	}

	void OnPlayButtonPanelShowing(bool isHidden)
	{
		if (m_CharacterSelectionContext.PlayButtonPanel != null)
		{
			m_CharacterSelectionContext.PlayButtonPanel.PanelAnimationComplete = null;
		}

		m_IsDone = true;
	}
}
