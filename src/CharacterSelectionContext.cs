/*
 * Runs the character-selection screen. Initialize reads the mission's bot requirement, gathers a
 * CharacterButton from each UI panel and activates the scene setup whose index is that requirement
 * minus one, observing every button and light spot. Taps arrive through OnNotify: tapping a free
 * portrait records its bot type and places it in the first empty light spot, while tapping it
 * again or tapping a filled spot removes it. States drive the flow: StartOpeningSequence enters
 * the intro state, StartMission hands the selection to MissionManager and enters the outro, and
 * StartClosingSequence counts panel hide animations and runs its callback once all have finished.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;

public class CharacterSelectionContext : Context
{
	const string BOT_SELECT_VO_PREFFIX = "NAME_";

	[SerializeField] UIPanel m_PlayButtonPanel;
	public UIPanel PlayButtonPanel { get { return m_PlayButtonPanel; } }

	[SerializeField] UIPanel m_BackButtonPanel;
	public UIPanel BackButtonPanel { get { return m_BackButtonPanel; } }

	/// <summary>
	/// Counts hide animations started by HideUIPanel that have not yet reported back; the closing
	/// callback runs when this returns to zero.
	/// </summary>
	int m_PanelsToHideCount;

	[Header("Buttons")]
	[SerializeField] UIButton m_BackButton;

	GameObject m_LightSpotsAnchor;
	public GameObject LightSpotsAnchor
	{
		get { return m_LightSpotsAnchor; }
	}

	/// <summary>
	/// Set only in Initialize from the current mission; it picks the active scene setup and is the
	/// target count for IsMissionRequirementMet.
	/// </summary>
	int m_NbOfBotsRequired;
	public int NbOfBotsRequired
	{
		get { return m_NbOfBotsRequired; }
	}

	Action m_OnOpeningSequenceCompleted;
	Action m_OnClosingSequenceCompleted;

	[Header("FTUX")]
	[SerializeField] CharacterSelectionFTUX m_CharacterSelectionFTUX;

	/// <summary>
	/// The portrait returned by the previous GetNextAvailableCharacterButton call, so the next hint
	/// can pick a different one.
	/// </summary>
	CharacterButton m_LastHintedCharacter;

	public bool IsInFTUX { get { return m_CharacterSelectionFTUX.IsInFTUX; } }

	[Header("UI Panels")]
	[SerializeField] List<CharacterUIPanel> m_CharacterUIPanels = new List<CharacterUIPanel>();

	List<CharacterButton> m_CharacterButtons = new List<CharacterButton>();

	[Header("Character Slots")]
	[SerializeField] List<GameObject> m_SceneSetups = new List<GameObject>();

	List<CharacterLightSpotButton> m_CharacterLightSpotButtons = new List<CharacterLightSpotButton>();

	[Header("Audio")]
	[SerializeField] List<AudioClip> m_PanelSFX = new List<AudioClip>();

	[SerializeField] protected List<AudioClip> m_CharacterSelectionSFX = new List<AudioClip>();

	/// <summary>
	/// Bot types chosen so far, in selection order; OnCharacterButtonFired checks Contains before
	/// Add, so each type appears at most once.
	/// </summary>
	List<GameEnums.eBotType> m_SelectedBots = new List<GameEnums.eBotType>();

	public bool IsMissionRequirementMet { get { return m_SelectedBots.Count == m_NbOfBotsRequired; } }

	public void Initialize()
	{
		// Set the number of bots required for the mission
		m_NbOfBotsRequired = MissionManager.Instance.CurrentMission.BotRequirement;

		// Rebuilt on each call; panels without a CharacterButton child are skipped.
		m_CharacterButtons.Clear();

		CharacterButton lNewCharacterButton;
		for (int i = 0; i < m_CharacterUIPanels.Count; ++i)
		{
			lNewCharacterButton = m_CharacterUIPanels[i].GetComponentInChildren<CharacterButton>();
			if (lNewCharacterButton != null)
			{
				lNewCharacterButton.SetCharacterPortrait();
				lNewCharacterButton.RegisterObserver(this);
				m_CharacterButtons.Add(lNewCharacterButton);
			}
		}

		m_CharacterSelectionFTUX.Initialize(m_CharacterButtons);

		// Determine which light spots to use based on the length of loadout
		m_CharacterLightSpotButtons.Clear();

		for (int i = 0; i < m_SceneSetups.Count; ++i)
		{
			// Setups are indexed by bot count minus one: with a requirement of 3, only
			// m_SceneSetups[2] is activated and its light spots collected, and all others are
			// deactivated. If no index matches, no light spots are registered and LightSpotsAnchor
			// keeps its previous value.
			if (i + 1 == m_NbOfBotsRequired)
			{
				m_LightSpotsAnchor = m_SceneSetups[i];
				m_LightSpotsAnchor.SetActive(true);

				m_CharacterLightSpotButtons.AddRange(m_LightSpotsAnchor.GetComponentsInChildren<CharacterLightSpotButton>());
				foreach (CharacterLightSpotButton characterLightSpotButton in m_CharacterLightSpotButtons)
				{
					characterLightSpotButton.Init(true);
					characterLightSpotButton.RegisterObserver(this);
				}
			}
			else
			{
				m_SceneSetups[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Tell each portrait panel to animate onto the screen
	/// </summary>
	/// <param name="onOpeningSequenceCompleted">A delegate to execute once the animations have completed</param>
	public void StartOpeningSequence(Action onOpeningSequenceCompleted)
	{
		m_OnOpeningSequenceCompleted = onOpeningSequenceCompleted;
		SetCurrentState(eCharacterSelectionStateId.INTRO_STATE);
	}

	public void OnOpeningSequenceCompleted()
	{
		// The callback is cleared after it runs, so a later call does not invoke it a second time.
		if (m_OnOpeningSequenceCompleted != null)
		{
			m_OnOpeningSequenceCompleted();
			m_OnOpeningSequenceCompleted = null;
		}

		// Register the back button
		m_BackButton.ButtonFiredResponse += OnBackButtonPressed;
		// The on-screen button and the FlowManager back hook share one handler;
		// StartClosingSequence clears the FlowManager hook again.
		FlowManager.Instance.OnBackButtonPressed = OnBackButtonPressed;
	}

	/// <summary>
	/// Tell each portrait panel to animate offscreen and close this state
	/// </summary>
	public void StartClosingSequence(Action onDone)
	{
		// Unregister the back button
		FlowManager.Instance.OnBackButtonPressed = null;

		m_OnClosingSequenceCompleted = onDone;
		// Each panel goes through HideUIPanel, which raises the counter; with four character
		// panels, the callback waits for six hide completions.
		foreach (CharacterUIPanel characterUIPanel in m_CharacterUIPanels)
		{
			HideUIPanel(characterUIPanel);
		}

		HideUIPanel(m_PlayButtonPanel);
		HideUIPanel(m_BackButtonPanel);
	}

	public void ShowCharacters()
	{
		foreach (CharacterButton characterButton in m_CharacterButtons)
		{
			characterButton.SetEnabled(true);
			characterButton.UIPanel.Show();
		}

		if (!IsInFTUX)
		{
			// Random.Range with int bounds excludes the upper bound, so the index runs from 0 to
			// Count-1; no sound plays during FTUX.
			AudioManager.Instance.PlaySFX(m_PanelSFX[UnityEngine.Random.Range(0, m_PanelSFX.Count)]);
		}
	}

	public void HideAllCharacters()
	{
		foreach (CharacterButton characterButton in m_CharacterButtons)
		{
			characterButton.SetEnabled(false);
			characterButton.UIPanel.Hide();
		}
	}

	public void ToggleLightSpots(bool isEnabled)
	{
		foreach (CharacterLightSpotButton characterLightSpotButton in m_CharacterLightSpotButtons)
		{
			// Empty spots are left as they are; only spots holding a bot are enabled or disabled.
			if (!characterLightSpotButton.IsEmpty)
			{
				characterLightSpotButton.SetEnabled(isEnabled);
			}
		}
	}

	public CharacterButton GetNextAvailableCharacterButton()
	{
		// Select character that isn't already selected or locked
		List<CharacterButton> lCharacterButtons = new List<CharacterButton>(m_CharacterSelectionFTUX.AvailableCharacters);
		// Candidates come from the FTUX's available characters. Locked ones and those whose bot is
		// already selected are dropped.
		lCharacterButtons.RemoveAll(x => x.IsLocked || m_SelectedBots.Contains(x.BotType));

		if (lCharacterButtons.Count > 0)
		{
			// Remove the previously hinted character
			if (lCharacterButtons.Count > 1 && m_LastHintedCharacter != null)
			{
				lCharacterButtons.Remove(m_LastHintedCharacter);
			}

			m_LastHintedCharacter = lCharacterButtons[UnityEngine.Random.Range(0, lCharacterButtons.Count)];
			return m_LastHintedCharacter;
		}

		return null;
	}

	/// <summary>
	/// The player has manually equipped the required number of robots.
	/// </summary>
	public void StartMission()
	{
		// The selection is handed over before the outro state starts, and that state rolls out the
		// bots under LightSpotsAnchor.
		MissionManager.Instance.OnCharactersSelected(m_SelectedBots);

		SetCurrentState(eCharacterSelectionStateId.OUTRO_STATE);
	}

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		// Only UIButtons in the ButtonFire state are handled here; every notification still
		// reaches base.OnNotify first.
		if (subject is UIButton && (subject as UIButton).State == ButtonComponent.ButtonState.ButtonFire)
		{
			if (subject is CharacterButton)
			{
				OnCharacterButtonFired(subject as CharacterButton);
			}
			else if (subject is CharacterLightSpotButton)
			{
				OnCharacterLightSpotButtonFired(subject as CharacterLightSpotButton);
			}
		}
	}

	void OnBackButtonPressed()
	{
		bool lWasTriggered = FlowManager.Instance.TriggerAction("GO_TO_MAIN_MENU",
		                                                        null, 
		                                                        null,
		                                                        LoadSceneMode.Single);

		if (lWasTriggered)
		{
			// The handler unsubscribes only when FlowManager accepted the action, so a refused
			// transition leaves the button active for another try.
			m_BackButton.ButtonFiredResponse -= OnBackButtonPressed;
		}
	}

	void HideUIPanel(UIPanel uiPanel)
	{
		// The handler is assigned, not added, so it replaces any completion handler already on the
		// panel.
		uiPanel.PanelAnimationComplete = OnPanelHidden;
		m_PanelsToHideCount++;
		uiPanel.Hide();
	}

	void OnPanelHidden(bool isHidden)
	{
		// Reports with isHidden false leave the counter unchanged.
		if (isHidden)
		{
			--m_PanelsToHideCount;
			if (m_PanelsToHideCount == 0)
			{
				if (m_OnClosingSequenceCompleted != null)
				{
					m_OnClosingSequenceCompleted();
					m_OnClosingSequenceCompleted = null;
				}
			}
		}
	}

	/// <summary>
	/// The user has tapped on a robot portrait
	/// </summary>
	/// <param name="characterButton"></param>
	void OnCharacterButtonFired(CharacterButton characterButton)
	{
		AudioManager.Instance.PlaySFX(m_CharacterSelectionSFX[UnityEngine.Random.Range(0, m_CharacterSelectionSFX.Count)]);

		// Tapping a locked portrait hides and disables every portrait, stops the voice-over, and
		// opens the store with the bot type's name under "Item".
		if (characterButton.IsLocked)
		{
			foreach (CharacterButton button in m_CharacterButtons)
			{
				button.GlowHint.StopHint();
				button.SetEnabled(false);
				button.UIPanel.Hide();
			}

			CodyController.Instance.Stop(false);

			Dictionary<string, object> lData = new Dictionary<string, object>();
			lData.Add("Item", characterButton.BotType.ToString());

			FlowManager.Instance.TriggerAction("GO_TO_STORE", lData, null, LoadSceneMode.Single);
		}
		else if (!m_SelectedBots.Contains(characterButton.BotType) &&
				 m_SelectedBots.Count < m_NbOfBotsRequired)
		{
			foreach (CharacterButton button in m_CharacterButtons)
			{
				button.GlowHint.StopHint();
			}

			// The voice-over key is the prefix plus the bot type's enum name.
			CodyController.Instance.Play(new CodyController.sCodyVOData(BOT_SELECT_VO_PREFFIX + characterButton.BotType), CodyController.eAnimationType.Idle, true, true);
			// This branch runs only for an unselected bot while slots remain. The bot is added
			// before OnCharacterEquipped, so the state's IsMissionRequirementMet check already
			// sees the new count.
			m_SelectedBots.Add(characterButton.BotType);
			OnCharacterEquipped(true);

			characterButton.SetSelected(true);

			AudioManager.Instance.PlaySFX(m_PanelSFX[UnityEngine.Random.Range(0, m_PanelSFX.Count)]);

			// Takes the first empty spot in collection order.
			CharacterLightSpotButton lSpotButton = GetEmptyLightSpotButton();
			lSpotButton.AddBot(characterButton.BotType);
		}
		else if (m_SelectedBots.Contains(characterButton.BotType))
		{
			// A selected bot that is tapped again is removed through its filled light spot. When
			// the requirement is already met and the tapped bot is unselected, none of the
			// branches runs.
			OnCharacterUnequipped(GetFilledLightSpotButton(characterButton.BotType));
			characterButton.SetSelected(false);
		}
	}

	CharacterLightSpotButton GetEmptyLightSpotButton()
	{
		foreach (CharacterLightSpotButton characterLightSpotButton in m_CharacterLightSpotButtons)
		{
			if (characterLightSpotButton.IsEmpty)
			{
				return characterLightSpotButton;
			}
		}
		return null;
	}

	CharacterLightSpotButton GetFilledLightSpotButton(GameEnums.eBotType botType)
	{
		foreach (CharacterLightSpotButton characterLightSpotButton in m_CharacterLightSpotButtons)
		{
			// IsEmpty is checked first, so Bot is read only on filled spots.
			if (!characterLightSpotButton.IsEmpty && characterLightSpotButton.Bot.BotType == botType)
			{
				return characterLightSpotButton;
			}
		}
		return null;
	}

	CharacterButton GetCharacterButton(GameEnums.eBotType botType)
	{
		foreach (CharacterButton characterButton in m_CharacterButtons)
		{
			if (characterButton.BotType == botType)
			{
				return characterButton;
			}
		}
		return null;
	}

	/// <summary>
	/// Forwards to the current state only when the flag is true and that state is a
	/// CharacterSelectionState.
	/// </summary>
	void OnCharacterEquipped(bool isHidden)
	{
		if (isHidden)
		{
			CharacterSelectionState lState = m_CurrentState as CharacterSelectionState;
			if (lState != null)
			{
				lState.OnCharacterEquipped();
			}
		}
	}

	void OnCharacterUnequipped(CharacterLightSpotButton button)
	{
		// The bot type is read from the spot before RemoveBot clears it.
		m_SelectedBots.Remove(button.Bot.BotType);

		// this will clear the bot
		button.SetEnabled(false);
		button.RemoveBot();

		AudioManager.Instance.PlaySFX(m_CharacterSelectionSFX[UnityEngine.Random.Range(0, m_CharacterSelectionSFX.Count)]);
	}

	/// <summary>
	/// The user has tapped on an equipped robot
	/// </summary>
	/// <param name="button"></param>
	void OnCharacterLightSpotButtonFired(CharacterLightSpotButton button)
	{
		// During FTUX, filled light spots ignore taps, so bots cannot be removed.
		if (m_CharacterSelectionFTUX.IsInFTUX)
		{
			return;
		}

		// Unlike the portrait path, this path also notifies the current state, which in the equip
		// state shows the portraits again.
		GetCharacterButton(button.Bot.BotType).SetSelected(false);
		OnCharacterUnequipped(button);

		CharacterSelectionState lState = m_CurrentState as CharacterSelectionState;
		if (lState != null)
		{
			lState.OnCharacterUnequipped();
		}
	}
}
