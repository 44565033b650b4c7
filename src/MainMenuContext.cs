/*
 * Holds the main-menu scene's serialized references and shared flags that the main-menu states
 * reach through their context. Initialize asks the MissionManager to validate the mission payoff,
 * recording whether a mission and a boss fight were completed. It then sets up the disaster
 * buttons, sends scene-view telemetry and initializes the progress bar. StartFlow enters the
 * returning-user state and starts looping music. Focus changes are forwarded to the current state
 * when it is a MainMenuState. The skip button is shown only while at least one OnSkipped handler
 * is attached, and pressing it invokes those handlers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using RescueBots.Scenes.DisasterMap;

public class MainMenuContext : Context
{
	[SerializeField]
	protected UIPanel m_LeftSettingsPanel;
	[SerializeField]
	protected UIPanel m_RightSettingsPanel;
	[SerializeField]
	private ConsoleMissionDisplay m_MissionDisplay  = null;
	[SerializeField]
	protected AudioClip m_Music;
	[SerializeField]
	private DisasterMapGFXController m_MapAmbiance;
	[SerializeField]
	protected UIButton m_SkipButton;
	/// <summary>
	/// Backing delegate for the OnSkipped event; invoked by OnSkipButtonFired.
	/// </summary>
	private Action m_OnSkipped;
	[SerializeField]
	protected TouchBlocker m_TouchBlocker;
	/// <summary>
	/// Filled lazily from the main camera by the ChannelSwapper property.
	/// </summary>
	protected ChannelSwapper m_ChannelSwapper = null;
	[SerializeField]
	private ConsoleProgressBar m_ProgressBar;

	[SerializeField]
	protected List<UIPanel> m_UIPanels = new List<UIPanel>();
	[SerializeField]
	protected List<DisasterButton> m_DisastersButtons = new List<DisasterButton>();

	public Action m_OnOutroEnd { get; set; }

	public List<UIPanel> Panels
	{
		get { return m_UIPanels; }
	}

	public UIPanel SettingsPanel
	{
		// Returns the left panel when cross-promo is enabled and its landing page is not skipped,
		// and the right panel otherwise. It is evaluated on every read, so the answer follows the
		// current configuration.
		get { return ((SingletonComponent<Landano.CrossPromo.CrossPromoDrawer>.Instance.Configuration.Enabled && !SingletonComponent<Landano.CrossPromo.CrossPromoDrawer>.Instance.Configuration.SkipLandingPage) ? m_LeftSettingsPanel : m_RightSettingsPanel); }
	}

	public List<DisasterButton> DisastersButtons
	{
		get { return m_DisastersButtons; }
	}

	public ChannelSwapper ChannelSwapper
	{
		get
		{
			// The camera lookup is retried on every read until it succeeds, then cached. Every
			// read also re-enables the component, so callers receive an enabled swapper or null if
			// the camera has none.
			if( m_ChannelSwapper == null )
			{
				m_ChannelSwapper = CameraManager.Instance.MainCamera.GetComponent<ChannelSwapper>();
			}
			if( m_ChannelSwapper != null )
			{
				m_ChannelSwapper.enabled = true;
			}
			return m_ChannelSwapper;
		}
	}

	public DisasterMapGFXController MapAmbiance
	{
		get { return m_MapAmbiance; }
	}

	public TouchBlocker TouchBlocker
	{
		get { return m_TouchBlocker; }
	}

	/// <summary>
	/// Both flags are set by Initialize; MainMenuMarketingState reads DidCompleteMission to decide
	/// whether to offer the rate popup.
	/// </summary>
	public bool DidCompleteMission { get; private set; }
	public bool DidCompleteBossFight { get; private set; }

	public event Action OnSkipped
	{
		add
		{
			// Removing before adding keeps one entry per handler, so subscribing the same handler
			// twice still needs only one removal to hide the button.
			m_OnSkipped -= value;
			m_OnSkipped += value;

			if (m_SkipButton != null && m_SkipButton.gameObject.activeSelf == false)
			{
				m_SkipButton.gameObject.SetActive(true);
			}
		}
		remove
		{
			m_OnSkipped -= value;

			if (m_SkipButton != null)
			{
				// Removing the last handler leaves the delegate null, which hides the skip button
				// again.
				if (m_OnSkipped == null || m_OnSkipped.GetInvocationList().Length == 0)
				{
					m_SkipButton.gameObject.SetActive(false);
				}
			}
		}
	}

	public ConsoleProgressBar ProgressBar
	{
		get { return m_ProgressBar; }
	}

	public ConsoleMissionDisplay MissionDisplay
	{
		get { return m_MissionDisplay; }
	}

	protected override void Awake()
	{
		base.Awake();

		// The skip button starts hidden until a handler subscribes. The touch blocker starts
		// disabled until MainMenuActiveState enables it for a boss fight.
		if (m_SkipButton != null)
		{
			m_SkipButton.ButtonFiredResponse += OnSkipButtonFired;
			m_SkipButton.gameObject.SetActive(false);
		}

		if (m_TouchBlocker != null)
		{
			m_TouchBlocker.enabled = false;
		}
	}

	public void Initialize()
	{
		bool didCompleteBossFight;
		DidCompleteMission = Singleton<MissionManager>.Instance.ValidateMissionPayoff(out didCompleteBossFight);
		DidCompleteBossFight = didCompleteBossFight;

		InitDisasterButtons();

		// Reports "Forced" on the first launch (MainMenuMarketingState's static flag is still set)
		// or right after a completed mission, and "NotForced" only when neither holds.
		if (MainMenuMarketingState.IsLaunch == false && DidCompleteMission == false)
		{
			Telemetry.BaseView_Scene("NotForced");
		}
		else
		{
			Telemetry.BaseView_Scene("Forced");
		}

		// No null check here, so the progress bar must be assigned in the scene.
		m_ProgressBar.Initialize();
	}

	public void StartFlow()
	{
		SetCurrentState(eMainMenuStateId.RETURNING_USER_STATE);
		PlayMusic();
	}

	public void OnLosingFocus()
	{
		if (m_CurrentState != null && m_CurrentState is MainMenuState)
		{
			(m_CurrentState as MainMenuState).OnLosingFocus();
		}
	}

	public void OnFocusGained()
	{
		if (m_CurrentState != null && m_CurrentState is MainMenuState)
		{
			(m_CurrentState as MainMenuState).OnFocusGained();
		}
	}

	public virtual void OnClosed()
	{
		// Drops every subscriber of each panel's completion event, including whichever settings
		// panel SettingsPanel currently selects.
		foreach( UIPanel panel in m_UIPanels )
		{
			panel.PanelAnimationComplete = null;
		}
		SettingsPanel.PanelAnimationComplete = null;
	}
	
	public void OnPayoffComplete()
	{
		Singleton<MissionManager>.Instance.OnMissionPayoffCompleted();

		PlayMusic();
	}

	public void InitDisasterButtons()
	{
		bool hasActiveBoss = Singleton<MissionManager>.Instance.HasActiveBoss();
		bool hasBeenRevealed = false;

		// Despite its name, hasBeenRevealed becomes true when at least one active mission has not
		// been revealed yet. Example: with one revealed and one unrevealed mission the flag is
		// true, so the revealed button gets BounceInImmediate(false).
		List<RescueBots.Progression.MissionData> activeMissionList = new List<RescueBots.Progression.MissionData>(Singleton<MissionManager>.Instance.GetActiveMissions());
		for (int i = 0; i < activeMissionList.Count; ++i)
		{
			if (activeMissionList[i].DidReveal == false)
			{
				hasBeenRevealed = true;
			}
		}

		RescueBots.Progression.MissionData mission;
		foreach (DisasterButton disasterButton in m_DisastersButtons)
		{
			if (Singleton<MissionManager>.Instance.HasActiveDisaster(disasterButton.DisasterType, out mission))
			{
				// While a boss is active, only the boss mission's button is set up. Unrevealed
				// missions are initialized but not bounced in; MainMenuDisasterAppearingState
				// reveals them later.
				if (hasActiveBoss == false || mission.IsBossFight)
				{
					disasterButton.Init(mission);
					if (mission.DidReveal)
					{
						m_MapAmbiance.ActivateEffect(disasterButton.DisasterType);
						disasterButton.BounceInImmediate(!hasBeenRevealed);
					}
				}
			}
		}
	}

	private void PlayMusic()
	{
		// Music is skipped during payoff; OnPayoffComplete calls this again after notifying the
		// MissionManager.
		if (m_Music != null && Singleton<MissionManager>.Instance.IsInPayoff == false)
		{
			AudioManager.Instance.SetMusicAsLooping(true);
			AudioManager.Instance.PlayMusic(m_Music);
		}
	}

	private void OnSkipButtonFired()
	{
		if (m_OnSkipped != null)
		{
			m_OnSkipped();
		}
	}
}
