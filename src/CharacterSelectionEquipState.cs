using UnityEngine;

public class CharacterSelectionEquipState : CharacterSelectionState
{
	/// <summary>
	/// For multi-bot missions the X is replaced by the count, so 3 bots gives "CHOOSE_3BOTS_01".
	/// </summary>
	const string CHOOSE_BOT_VO_KEY = "CHOOSE_XBOTS_01";
	const float HINT_TIME = 8f;
	const float HINT_TIME_FTUX = 3f;

	string m_SelectionVO;
	Timer m_SelectionVOTimer = new Timer(0f, false);

	bool m_HasPlayedRemoveBotVO;
	Timer m_HintTimer = new Timer(HINT_TIME, false);

	public override void OnBegin()
	{
		base.OnBegin();

		// Animate the level select portraits onto the screen
		m_CharacterSelectionContext.ShowCharacters();

		if (m_CharacterSelectionContext.IsInFTUX)
		{
			// FTUX hints come after 3 seconds instead of 8.
			m_HintTimer.StartTime = HINT_TIME_FTUX;
		}
		else
		{
			// Animate back button element onto the screen
			m_CharacterSelectionContext.BackButtonPanel.Show();
		}

		// Reset VOs
		m_SelectionVO = CHOOSE_BOT_VO_KEY;
		if (m_CharacterSelectionContext.NbOfBotsRequired > 1)
		{
			m_SelectionVO = CHOOSE_BOT_VO_KEY.Replace("X", m_CharacterSelectionContext.NbOfBotsRequired.ToString());
		}

		// Start the VO
		m_SelectionVOTimer.IsHandlingPauseManager = true;
		m_SelectionVOTimer.m_OnDone = PlaySelectionVO;
		// Plays once now; each play restarts the timer, so the prompt repeats every 10 seconds in
		// FTUX or 30 otherwise until the state ends.
		PlaySelectionVO();

		// Start the hint timer
		m_HintTimer.IsHandlingPauseManager = true;
		m_HintTimer.m_OnDone = PlayCharacterButtonHint;
		m_HintTimer.Start();
	}

	public override void UpdateState ()
	{
		base.UpdateState ();

		// Update Timers
		m_SelectionVOTimer.Update();
		m_HintTimer.Update();
	}

	public override void OnEnd()
	{
		base.OnEnd ();

		m_SelectionVOTimer.Stop();
		m_HintTimer.Stop();
	}

	public override string GetNextStateId()
	{
		return eCharacterSelectionStateId.PLAY_STATE;
	}

	public override void OnCharacterEquipped ()
	{
		base.OnCharacterEquipped();
		// Equipping the final required bot ends this state and moves on to the play state.
		if (m_CharacterSelectionContext.IsMissionRequirementMet)
		{
			// Ready for the next state once the loadout is successfully filled
			m_IsDone = true;
		}
		else if (!m_CharacterSelectionContext.IsInFTUX && !m_HasPlayedRemoveBotVO)
		{
			// Let the user know they can remove a bot
			m_HasPlayedRemoveBotVO = true;
			CodyController.Instance.Play(new CodyController.sCodyVOData("SELECT_BOT_REMOVE"), CodyController.eAnimationType.Idle, false, true);
		}
	}

	public override void OnCharacterUnequipped()
	{
		base.OnCharacterUnequipped ();
		m_CharacterSelectionContext.ShowCharacters();
	}

	void PlaySelectionVO()
	{
		CodyController.Instance.Play(new CodyController.sCodyVOData(m_SelectionVO), CodyController.eAnimationType.Idle, false, true);

		m_SelectionVOTimer.Start(m_CharacterSelectionContext.IsInFTUX ? 10f : 30f);
	}

	void PlayCharacterButtonHint()
	{
		// Select next bot
		CharacterButton characterButton = m_CharacterSelectionContext.GetNextAvailableCharacterButton();

		if (characterButton != null)
		{
			// Start next hint after hint ends
			characterButton.GlowHint.OnHintEnd = m_HintTimer.Start;
			characterButton.GlowHint.StartHint();
			
			AudioManager.Instance.PlaySFX("TRBGRH_CSel_CharacterPulse");
		}
		else
		{
			// With no candidate the timer still restarts, so hints resume if a bot is later freed.
			m_HintTimer.Start();
		}
	}
}
