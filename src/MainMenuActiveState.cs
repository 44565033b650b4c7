/*
 * Runs the interactive main menu: on begin it shows the settings panel, subscribes to every
 * disaster button and to the more-apps tap and finish events, and then either plays a boss voice
 * line or starts a hint timer that repeatedly prompts the player to choose a disaster. When a
 * disaster button fires on an active mission, OnNotify stops the hint and routes the flow. Regular
 * missions go to character selection. Boss fights either start their mission sequence and wait for
 * Cody's voice queue to finish before jumping to the Morbot intro, or cancel and go to the store.
 * OnEnd undoes the subscriptions and hides the more-apps button.
 */
using UnityEngine;
using System;

public class MainMenuActiveState : MainMenuState
{
	/// <summary>
	/// Hint timer duration; because OnHintTimerCompleted restarts the timer, the hint line recurs
	/// at this interval until a disaster is picked.
	/// </summary>
	protected const float HINT_TIME_DELAY = 7f;
	/// <summary>
	/// Multiplier applied to the more-apps button's scale on non-tablet hardware.
	/// </summary>
	private const float PHONE_MORE_APPS_SCALE = 1.15f;

	protected Timer m_HintTimer = new Timer(HINT_TIME_DELAY, false);

	/// <summary>
	/// Voice keys handed to Cody together on every hint.
	/// </summary>
	private readonly string[] CHOOSE_DISASTER_VOS = { "CHOOSE_DISASTER_01", "CHOOSE_DISASTER_02" };
	/// <summary>
	/// Disabled while the more-apps view is open; it may be left unassigned, so both more-apps
	/// handlers null-check it.
	/// </summary>
	[SerializeField]
	private UIButton m_SettingsButton;

	public override void OnBegin()
	{
		base.OnBegin();
		m_Context.SettingsPanel.Show();

		AudioManager.Instance.PlaySFX("TRBGRH_Haz_PanelsIn");

		RegisterButtons();

		// With a boss active, no hint timer is started. The first boss (no bosses completed yet)
		// gets the _01 line, and every later boss gets the _02 line.
		if (Singleton<MissionManager>.Instance.HasActiveBoss())
		{
			if (Singleton<MissionManager>.Instance.CompletedBossCount == 0)
			{
				SingletonComponent<CodyController>.Instance.Play("DIS_MORBOTS_DETAILS_01", CodyController.eAnimationType.Idle, false);
			}
			else
			{
				SingletonComponent<CodyController>.Instance.Play("DIS_MORBOTS_DETAILS_02");
			}
		}
		else
		{
			// The callback is reassigned on every OnBegin before the timer starts.
			m_HintTimer.IsHandlingPauseManager = true;
			m_HintTimer.m_OnDone = OnHintTimerCompleted;
			m_HintTimer.Start();
		}

		AudioManager.Instance.ResumeVOSFX();
		ShowMoreApps();

		// Removed again in UnregisterButtons during OnEnd, so OnBegin and OnEnd must stay paired
		// to keep a single subscription of each handler.
		TelraTia.MoreApps.MoreAppsManager.Instance.OnMoreAppsTapped += MoreAppsClicked;
		TelraTia.MoreApps.MoreAppsManager.Instance.OnMoreAppsFinished += MoreAppsFinished;
	}

	public override void UpdateState()
	{
		base.UpdateState();
		// The timer only advances when ticked here; without this call the hint never fires.
		m_HintTimer.Update();
	}

	public override void OnEnd()
	{
		base.OnEnd();
		CodyController codyController = SingletonComponent<CodyController>.Instance;
		// Detaches the boss-intro callback in case the state ends before Cody's queue completes;
		// Delegate.Remove returns the list unchanged when the handler was never attached.
		codyController.QueueComplete = (Action)Delegate.Remove(codyController.QueueComplete, new Action(ShowMorbotIntroVideo));
		UnregisterButtons();

		TelraTia.MoreApps.MoreAppsManager.Instance.HideMoreAppsButton();
	}

	public override void OnLosingFocus()
	{
		base.OnLosingFocus();

        // Hidden on focus loss; OnFocusGained re-shows it through ShowMoreApps.
        TelraTia.MoreApps.MoreAppsManager.Instance.HideMoreAppsButtonImmediately(true);
	}

	public override void OnFocusGained()
	{
		base.OnFocusGained();

		ShowMoreApps();
	}

	private void RegisterButtons()
	{
		// Registering as observer is what routes button fires into OnNotify.
		foreach (DisasterButton disasterButton in m_Context.DisastersButtons)
		{
			disasterButton.RegisterObserver(this);
		}
	}

	private void UnregisterButtons()
	{
		foreach (DisasterButton disasterButton in m_Context.DisastersButtons)
		{
			disasterButton.UnregisterObserver(this);
		}
		TelraTia.MoreApps.MoreAppsManager.Instance.OnMoreAppsTapped -= MoreAppsClicked;
		TelraTia.MoreApps.MoreAppsManager.Instance.OnMoreAppsFinished -= MoreAppsFinished;
	}

	private void OnHintTimerCompleted()
	{
		SingletonComponent<CodyController>.Instance.Play(CHOOSE_DISASTER_VOS, CodyController.eAnimationType.Idle, false);
		// Restarting here makes the hint periodic rather than one-shot.
		m_HintTimer.Start();
	}

	private void ShowMorbotIntroVideo()
	{
		CodyController codyController = SingletonComponent<CodyController>.Instance;
		// Unhooks itself first so later queue completions cannot trigger the transition again,
		// then restores the touch handling that OnNotify switched off.
		codyController.QueueComplete = (Action)Delegate.Remove(codyController.QueueComplete, new Action(ShowMorbotIntroVideo));
		SingletonComponent<TouchManager>.Instance.IsHandlingTouches = true;
		SingletonComponent<FlowManager>.Instance.TriggerAction("GO_TO_MORBOTS_INTRO");
		AudioManager.Instance.StopMusic();
	}

	private void ShowMoreApps()
	{
		// Both branches use the "MainMenu" key; only the prefab differs, picking the cross-promo
		// variant when cross-promo is enabled.
		if (SingletonComponent<Landano.CrossPromo.CrossPromoDrawer>.Instance.Configuration.Enabled)
		{
			string resourcePath = "Prefabs/MoreApps/MoreAppsButtonCrossPromoMainMenu";

			TelraTia.MoreApps.MoreAppsManager.Instance.ShowMoreAppsButton("MainMenu", resourcePath);
		}
		else
		{
			string resourcePath = "Prefabs/MoreApps/MoreAppsButtonMainMenu";

			TelraTia.MoreApps.MoreAppsManager.Instance.ShowMoreAppsButton("MainMenu", resourcePath);
		}

		// Scales the RepositionToResizeCam child relative to its current scale on phones. For
		// example, a scale of 1 becomes 1.15; nothing happens if the component is absent or the
		// device is a tablet.
		RepositionToResizeCam ratioUtility= TelraTia.MoreApps.MoreAppsManager.Instance.GetComponentInChildren<RepositionToResizeCam>();
		if (ratioUtility != null)
		{
			if (HardwareManager.Instance.IsTablet() == false)
			{
				ratioUtility.transform.localScale *= PHONE_MORE_APPS_SCALE;
			}
		}
	}

	private void MoreAppsClicked()
	{
		if (m_SettingsButton != null)
		{
			m_SettingsButton.SetEnabled(false);
		}
	}

	private void MoreAppsFinished()
	{
		if (m_SettingsButton != null)
		{
			m_SettingsButton.SetEnabled(true);
		}
	}

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);
		// Reacts only when a DisasterButton reports ButtonFire while the current mission is
		// active; every other notification only reaches the base class.
		if (subject is DisasterButton && (subject as UIButton).State == ButtonComponent.ButtonState.ButtonFire && Singleton<MissionManager>.Instance.CurrentMission.IsActive)
		{
			m_HintTimer.Stop();

			if (Singleton<MissionManager>.Instance.CurrentMission.IsBossFight)
			{
				// On success, the touch blocker is enabled, pending touches are cancelled, touches
				// are disabled, and ShowMorbotIntroVideo is chained to Cody's queue completion so
				// the intro waits for Cody to finish speaking. On failure, the mission is
				// cancelled and the flow goes to the store.
				if (Singleton<MissionManager>.Instance.CurrentMission.InitializeMissionSequence())
				{
					m_Context.TouchBlocker.enabled = true;

					CodyController codyController = SingletonComponent<CodyController>.Instance;
					codyController.QueueComplete = (Action)Delegate.Combine(codyController.QueueComplete, new Action(ShowMorbotIntroVideo));
					SingletonComponent<TouchManager>.Instance.CancelAllTouches();
					SingletonComponent<TouchManager>.Instance.IsHandlingTouches = false;
				}
				else
				{
					Singleton<MissionManager>.Instance.CancelMission();
					SingletonComponent<FlowManager>.Instance.TriggerAction("GO_TO_STORE");
				}
			}
			else
			{
				SingletonComponent<FlowManager>.Instance.TriggerAction("GO_TO_CHARACTER_SELECTION");
			}
		}
	}
}
