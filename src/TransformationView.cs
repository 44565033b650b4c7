/*
 * Runs the transform screen before a mini game. The player drags a slider that scrubs the loaded
 * bot's TransformationBot between its two forms, toward a target of 0 or 1 chosen from the current
 * hazard type. Init registers this view as observer of the back button, slider and play button,
 * loads the bot and its icons, and starts a looping hand hint along the slider. Releasing near the
 * target snaps the slider and, while the play button panel is hidden, completes the transform,
 * after which a configurable delay triggers GO_TO_MINI_GAME. Tapping the play button reaches the
 * same trigger after its shockwave. Opening and closing wait until every UI panel has finished
 * moving.
 */
using System.Collections;
using System.Collections.Generic;
using TelraTia.Extensions;

using UnityEngine;
using UnityEngine.SceneManagement;

public class TransformationView : View
{
    /// <summary>
    /// Allowed distance from the target ratio on release, e.g. with target 1 a ratio of 0.95 or
    /// more completes the transform.
    /// </summary>
    protected const float                                   COMPLETION_THRESHOLD = 0.05f;

	protected const string									BOT_ICON_SUFFIX = "_Icon_Bot";
	protected const string									VEHICLE_ICON_SUFFIX = "_Icon_Vehicule";
	protected const string									COLOR_RAMP_SUFFIX = "_Ramp";

	protected const string                                  PLAY_HINT_ANIMATION_NAME = "PlayButtonPulseHint";
	protected const string                                  PLAY_BUTTON_ANIMATION_NAME = "PlayButtonShockwave";

	private const string                                    CONFIG_KEY_POST_TRANSFORM_TIME = "PostTransformPlayDelay";
	private const float                                     HINT_Y_OFFSET = -20f;

	[SerializeField]
	protected CustomUISlider							    m_UISlider;
    [SerializeField]
	protected UIButton										m_PlayButton;
	[SerializeField]
	protected ParticleSystem								m_PlayButtonParticles;
	[SerializeField]
	protected Animation										m_ShockwaveAnimation;
	[SerializeField]
	protected UIPanel										m_PlayButtonUIPanel;
	[SerializeField]
	protected List<BotTransformationAnchor>					m_BotAnchors = new List<BotTransformationAnchor>();
	[SerializeField]
	protected UIButton										m_BackButton;
	[SerializeField]
	protected LandanoSprite									m_RobotIcon;
	[SerializeField]
	protected LandanoSprite									m_VehicleIcon;
    [SerializeField]
    protected Renderer                                      m_Foreground;
	[SerializeField]
	protected List<UIPanel>									m_UIPanels = new List<UIPanel>();
	[SerializeField]
	protected Animation										m_PlayButtonPulseAnimation;
	[SerializeField]
	protected AnimatedHandPathHint							m_PathHint;
	[SerializeField]
	protected BezierPath									m_PathUp;
	[SerializeField]
	protected BezierPath									m_PathDown;
    [SerializeField]
    protected Timer                                         m_PulseEndTimer = new Timer(0);
	[SerializeField]
    protected Transform										m_HintTopTarget;
	[SerializeField]
    protected Transform										m_HintBottomTarget;
	[SerializeField]
    protected Transform										m_SliderMirroredPosition;

	/// <summary>
	/// Shared count of panels that have finished moving; it is reset to 0 once all have, so opening
	/// and closing can reuse it.
	/// </summary>
	protected int											m_PanelMovedCount = 0;
    protected TransformationBot								m_BotAnimation;
	protected float											m_CurrentRatio;
	/// <summary>
	/// Set to 0 or 1 by LoadBot; the ratio the slider must reach.
	/// </summary>
	protected float											m_RatioCompletionTarget = 1;
	protected GameEnums.eBotType							m_BotType;
	protected string										m_BotName;
	/// <summary>
	/// Started only by the play button path, and only when a shockwave animation exists.
	/// </summary>
	protected Timer											m_EndTimer = new Timer(0);
	/// <summary>
	/// Null until the transform completes, so Update ticks it only once it has been created.
	/// </summary>
	private Timer											m_PostTransformTimer;

	public float Ratio {
		get {
			return m_CurrentRatio;
		}

		set {
			m_CurrentRatio = value;
		}
	}

	protected virtual void Update () {
        m_PulseEndTimer.Update();
        m_EndTimer.Update();
        if (m_PostTransformTimer != null) {
            m_PostTransformTimer.Update();
        }
    }

	protected override void OnDestroy () {
		base.OnDestroy ();
		Unregister ();
	}

	public override void OnViewLoaded (Dictionary<string, object> parameters) {
		base.OnViewLoaded (parameters);
		Init ();
	}

	protected override void StartOpeningSequence () {
		ShowUIPanels ();
	}

	protected override void StartClosingSequence () {
		HideUIPanels ();
	}

	public override void OnNotify (ISubject subject, object args) {
		base.OnNotify (subject, args);

		// Slider notifications carry the new ratio as a boxed float.
		if (subject is UISlider) {
			SetRatio ((float)args);
		} else if (m_PlayButton.IsFired (subject, args)) {
			OnPlayButtonFired ();
		}
	}

	/// <summary>
	/// The bot must load before SetupIcons, which builds sprite names from the m_BotName set in
	/// LoadBot.
	/// </summary>
	protected virtual void Init () {
		Register ();

		if (MissionManager.Instance.CurrentMission.CurrentHazard != null) {
			LoadBot(MissionManager.Instance.CurrentMission.CurrentHazard);
		} else {
			Debug.LogError ("Not CurrentHazard set in the CurrentMission!");
		}
		SetupIcons ();
    
		m_PlayButton.SetEnabled (false);
        m_PulseEndTimer.m_OnDone = OnPulseHintDone;
        m_PulseEndTimer.IsHandlingPauseManager=true;
    }

	protected virtual void Register () {
		m_BackButton.RegisterObserver (this);
		m_UISlider.RegisterObserver (this);
		m_PlayButton.RegisterObserver (this);
	}

	protected virtual void Unregister () {
		m_BackButton.UnregisterObserver (this);
		m_UISlider.UnregisterObserver (this);
		m_PlayButton.UnregisterObserver (this);
	}

	protected virtual void LoadBot (Hazard currentHazard) {
		m_BotType = currentHazard.BotType;
		m_BotName = m_BotType.ToString ().EnumToAssetName ();
		LoadBot (m_BotType);

		// These hazard types start at ratio 1 and must be slid down to 0, the form reported as
		// Vehicle in telemetry; all others start at 0 and go to 1, reported as Bot.
		if (currentHazard.HazardType == GameEnums.eHazardType.DIG ||
            currentHazard.HazardType == GameEnums.eHazardType.EXPLORATION ||
			currentHazard.HazardType == GameEnums.eHazardType.RACE ||
			currentHazard.HazardType == GameEnums.eHazardType.LADDER ||
			currentHazard.HazardType == GameEnums.eHazardType.NITRO || 
			currentHazard.HazardType == GameEnums.eHazardType.SMASH) {
            m_HintTargetPosition = m_HintBottomTarget.localPosition;
			// Initial placement is made without sound; TransformationBot also only records its
			// first ratio.
			SetRatio (1, false);
            
            m_RatioCompletionTarget = 0;
			SingletonComponent<CodyController>.Instance.Play (new CodyController.sCodyVOData("TRANSFORM_SLIDE_DOWN"), CodyController.eAnimationType.Idle, true, true);
        }else{
            m_HintTargetPosition = m_HintTopTarget.localPosition;
			SetRatio (0, false);
            m_RatioCompletionTarget = 1;
			SingletonComponent<CodyController>.Instance.Play (new CodyController.sCodyVOData("TRANSFORM_SLIDE_UP"), CodyController.eAnimationType.Idle, true, true);
		}

        // Syncs the slider to the starting ratio, replacing the value set inside LoadBot(botType).
        m_UISlider.Ratio = m_CurrentRatio;
        m_UISlider.m_OnSliderTouchEnded = OnSliderReleased;
        // Running PlayHandHint again at each hint end repeats the hand hint.
        m_PathHint.OnHintEnd = PlayHandHint;
        
        PlayHandHint();
    }

	protected virtual void LoadBot (GameEnums.eBotType botType) {
		// The anchor is matched on m_BotType, so that field must already be set.
		BotTransformationAnchor anchor = GetBotAnchor ();
		ResourceAssetLoader.Loader loader = GetComponent<ResourceAssetLoader.Loader> ();
		var botGO = loader.LoadAndAssignAssetAsChildren (botType.ToString ().EnumToAssetName (), anchor.transform, true, false, false);
		m_BotAnimation = botGO.GetComponent<TransformationBot> ();

        m_UISlider.Ratio = m_CurrentRatio;

        // Gives the foreground's _RampTex the texture named after the bot asset plus _Ramp.
        m_Foreground.material.SetTexture ("_RampTex", loader.GetAsset<Texture2D> (botType.ToString ().EnumToAssetName () + COLOR_RAMP_SUFFIX));
    }

	protected BotTransformationAnchor GetBotAnchor () {
		foreach (var anchor in m_BotAnchors) {
			if (anchor.BotType == m_BotType) {
				return anchor;
			}
		}
		// Null when no anchor lists this bot type.
		return null;
	}

    protected virtual void SetRatio (float ratio, bool playSFX = true) {
		Ratio = ratio;
		UpdateBotAnimation (ratio, playSFX);
	}

    /// <summary>
    /// Snaps when the release is within 0.15 of the target, e.g. target 1 and release at 0.9 sets 1
    /// (with sound) and ends the hint, while 0.8 stays put. Completion then needs the play button
    /// panel hidden and the ratio within COMPLETION_THRESHOLD, which a snapped value always meets,
    /// e.g. 1 ≥ 0.95.
    /// </summary>
    protected void OnSliderReleased() {
        if (m_RatioCompletionTarget == 0)
        {
            if(m_CurrentRatio <= 0.15f)
            {
                m_UISlider.Ratio = 0.0f;
                SetRatio(0);
                m_PathHint.EndHint();
                m_PathHint.IsLooping = false;
            }
        }
        else
        {
            if(m_CurrentRatio >= 0.85f)
            {
                m_UISlider.Ratio = 1.0f;
                SetRatio(1);
                m_PathHint.EndHint();
                m_PathHint.IsLooping = false;
            }
        }

        if(m_PlayButtonUIPanel.IsHidden) {
			if (m_RatioCompletionTarget == 0) {
				if (m_CurrentRatio <= m_RatioCompletionTarget + COMPLETION_THRESHOLD) {
					OnTransformationCompleted ();
				}
			} else {
				if (m_CurrentRatio >= m_RatioCompletionTarget - COMPLETION_THRESHOLD) {
					OnTransformationCompleted ();
				}
			}
		}
    }

	protected virtual void UpdateBotAnimation (float ratio, bool playSFX = true) {
		if (m_BotAnimation != null) {
			m_BotAnimation.SetRatio (ratio, playSFX);
		}
	}

	protected virtual void OnTransformationCompleted () {
        // Locks the slider so the ratio stays at the target, then waits the configured
        // PostTransformPlayDelay (0 if unset) before moving on.
        m_PulseEndTimer.Stop();
        m_UISlider.SetTouchesEnabled(false);

        m_PostTransformTimer = new Timer(ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_POST_TRANSFORM_TIME, 0f), false);
        m_PostTransformTimer.m_OnDone = OnEndTimerCompleted;
        m_PostTransformTimer.Start();
	}

	protected virtual void ShowPlayButton () {
		// Assignment replaces any handler already set on this panel.
		m_PlayButtonUIPanel.PanelAnimationComplete = OnPlayUIPanelShown;
		m_PlayButtonUIPanel.Show (true, true, false);

        AudioManager.Instance.PlaySFX("TRBGRH_CSel_OutPanelDown", false, 0, 1);

        SingletonComponent<CodyController>.Instance.Play ("HINT_GO_GO", CodyController.eAnimationType.Idle, true, true);
	}

	protected virtual void OnPlayUIPanelShown (bool isHidden) {
		if (!isHidden) {
			m_PlayButton.SetEnabled (true);
			// Restarts the pulse from its beginning each time the panel appears.
			m_PlayButtonPulseAnimation [PLAY_HINT_ANIMATION_NAME].time = 0;
			m_PlayButtonPulseAnimation.Play (PLAY_HINT_ANIMATION_NAME);
		}
	}

	protected virtual void OnPulseHintDone () {
		m_PlayButtonPulseAnimation.Stop (PLAY_HINT_ANIMATION_NAME);
	}

	protected virtual void ShowUIPanels () {
		foreach (var panel in m_UIPanels) {
			// Assigning rather than adding replaces the hide handler set by HideUIPanels, so each
			// panel reports only to the current sequence.
			panel.PanelAnimationComplete = OnPanelShown;
			panel.Show (true, true, false);
		}
	}

	protected virtual void OnPanelShown (bool isHidden) {
		if (!isHidden) {
			++m_PanelMovedCount;
			// The base opening runs only after every panel has reported shown; with an empty list
			// no panel reports, so it does not run.
			if (m_PanelMovedCount == m_UIPanels.Count) {
				m_PanelMovedCount = 0;
				base.StartOpeningSequence ();
			}
		}
	}

	protected virtual void HideUIPanels () {
		foreach (var panel in m_UIPanels) {
			panel.PanelAnimationComplete = OnPanelHide;
			panel.Hide (true, true, false);
		}
	}

	protected virtual void OnPanelHide (bool isHidden) {
		// Only hide completions are counted here.
		if (isHidden) {
			++m_PanelMovedCount;
			if (m_PanelMovedCount == m_UIPanels.Count) {
				m_PanelMovedCount = 0;
				base.StartClosingSequence ();
			}
		}
	}

	protected virtual void SetupIcons () {
		if (m_RobotIcon != null) {
			// Sprite names are the bot asset name plus the icon suffix.
			m_RobotIcon.SwitchSprite (m_BotName + BOT_ICON_SUFFIX);
		}

		if (m_VehicleIcon != null) {
			m_VehicleIcon.SwitchSprite (m_BotName + VEHICLE_ICON_SUFFIX);
		}
	}

	private void OnPlayButtonFired () {
		Telemetry.Disaster_PlayButton_Tapped (MissionManager.Instance.CurrentDisasterName);
		SingletonComponent<TouchManager>.Instance.CancelAllTouches ();
        
        m_UISlider.Ratio = m_RatioCompletionTarget;

        AudioManager.Instance.PlaySFX("TRBGRH_UI_PlayButton", false, 0, 1);

		// Stops the pulse at the end of its current cycle, using clip length minus elapsed time
		// modulo length, e.g. a 1 s clip at time 2.3 leaves 1 - 0.3 = 0.7 s.
		m_PulseEndTimer.Start (m_PlayButtonPulseAnimation [PLAY_HINT_ANIMATION_NAME].length - m_PlayButtonPulseAnimation [PLAY_HINT_ANIMATION_NAME].time % m_PlayButtonPulseAnimation [PLAY_HINT_ANIMATION_NAME].length);

		if (m_PlayButtonParticles != null) {
			m_PlayButtonParticles.Play ();
		}

		// Stops observing the button, so a second tap cannot start this sequence again.
		m_PlayButton.UnregisterObserver (this);
		m_PlayButton.SetEnabled (false);
		if (m_ShockwaveAnimation != null) {
			m_ShockwaveAnimation.Play ();
			// Fades the shockwave object to alpha 0 over the shockwave clip's length; the move on
			// to the mini game waits an extra 0.5 s beyond that.
			Hashtable args = new Hashtable ();
			args.Add ("alpha", 0f);
			args.Add ("time", m_ShockwaveAnimation [PLAY_BUTTON_ANIMATION_NAME].length);
			args.Add ("easetype", iTween.EaseType.easeInOutQuad);
			iTween.FadeTo (m_ShockwaveAnimation.gameObject, args);
			m_EndTimer.IsHandlingPauseManager = true;	
			m_EndTimer.m_OnDone = OnEndTimerCompleted;
			m_EndTimer.Start (m_ShockwaveAnimation [PLAY_BUTTON_ANIMATION_NAME].length + 0.5f);			
		} else {
			OnEndTimerCompleted ();
		}
	}

	/// <summary>
	/// Reached from the post-transform timer or the play button path; reports the chosen form and
	/// then triggers GO_TO_MINI_GAME.
	/// </summary>
	protected virtual void OnEndTimerCompleted () {
        // Target 0 is reported as Vehicle, target 1 as Bot.
        string transform_mode = (m_RatioCompletionTarget == 0) ? "Vehicle" : "Bot";
        Telemetry.Transform_Scene(transform_mode);

        FlowManager.Instance.TriggerAction ("GO_TO_MINI_GAME", null, null, LoadSceneMode.Additive);
	}

    private Vector3     m_SliderPosition;
    private Vector3     m_HintStartPosition;
    private Vector3     m_HintTargetPosition;

    /// <summary>
    /// Aligns m_SliderMirroredPosition with the slider's current world height, then runs the hint
    /// from the top target's local x and z at the mirrored point's local height to the target
    /// chosen by hazard type, with both ends lowered by HINT_Y_OFFSET.
    /// </summary>
    private void PlayHandHint()
    {
        m_SliderPosition = m_SliderMirroredPosition.position;
        m_SliderPosition.y = m_UISlider.m_Slider.transform.position.y;
        m_SliderMirroredPosition.position = m_SliderPosition;

        m_HintStartPosition = m_HintTopTarget.localPosition;
        m_HintStartPosition.y = m_SliderMirroredPosition.localPosition.y;
        m_HintStartPosition.y += HINT_Y_OFFSET;

        m_PathHint.StartHint(m_HintStartPosition, m_HintTargetPosition + new Vector3(0f, HINT_Y_OFFSET, 0f));
    }
}
