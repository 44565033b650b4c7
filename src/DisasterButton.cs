/*
 * A map button for one disaster type. Awake hides the object, and Init binds a mission (possibly
 * null), reactivates it and resets it to its hidden state. BounceIn, BounceInImmediate or FadeIn
 * then reveals it, and all three end in OnButtonVisible, which plays the underline reveal once and
 * may start the hint loop. In that loop, the timer ticked in Update calls the hint again on
 * completion, and each hint plays the particle pulse and a sound before restarting the timer.
 * m_IsShowing lets only the first reveal call proceed. Pressing the button disables it, plays the
 * disaster's name voice-over and makes the bound mission current.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;
using TelraTia.Extensions;
using RescueBots.Utilities;
using RescueBots.Progression;

public class DisasterButton : UIButton
{
    private const float FADE_IN_TIME = 0.5f;
    private static readonly Vector3 GUI_BUTTON_OFFSET = new Vector3(0.0f, 110.0f, 0.0f);
    private const float HINT_DELAY = 3.0f;
    /// <summary>
    /// Its m_OnDone callback is assigned in PlayHint and replays the hint, and Update ticks it
    /// every frame.
    /// </summary>
    private Timer m_HintTimer = new Timer(HINT_DELAY);

    [SerializeField]
    private GameEnums.eDisasterType m_DisasterType;

    [SerializeField]
    private BouncyScale m_BounceIn;

    [SerializeField, Header("Hints")]
    private ParticleSystem m_HintPulse;

    [SerializeField]
    private BouncyScale m_BounceHint;

    private MissionData m_MissionData;

    private TelraTia.Extensions.StoppableCoroutine m_FadingCoroutine = null;
    private List<LandanoSprite> m_FadeableSprites = new List<LandanoSprite>();
    private bool m_IsShowing = false;

    private DisasterMapButtonUnderline m_ButtonLine;
    private bool m_IsLineShown = false;

    [SerializeField, Header("Counter")]
    private BoundedText m_CounterText;

    public GameEnums.eDisasterType DisasterType { get { return m_DisasterType; } }
    /// <summary>
    /// True only when Init received a non-null mission.
    /// </summary>
    public bool IsActiveDisaster { get { return m_MissionData != null; } }
    public MissionData MissionData { get { return m_MissionData; } }

    #region Unity Methods
    protected override void Awake()
    {
        base.Awake();

        m_ButtonLine = GetComponentInChildren<DisasterMapButtonUnderline>();

        // The button stays inactive until Init activates it.
        gameObject.SetActive(false);
    }

    private void Update()
    {
        m_HintTimer.Update();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Stops an unfinished fade so it no longer runs once the button is destroyed.
        if (m_FadingCoroutine != null)
        {
            m_FadingCoroutine.Stop();
            m_FadingCoroutine = null;
        }
    }
    #endregion //Unity Methods

    public override void OnButtonFire()
    {
        // Disabled before the mission is set so further presses cannot fire again.
        SetEnabled(false);
        PlayDisasterNameVO();
        Singleton<MissionManager>.Instance.SetCurrentMission(m_MissionData);
        base.OnButtonFire();
    }

    public virtual void Init(MissionData missionData)
    {
        m_MissionData = missionData;

        // Shows the mission's character requirement count as text, for example 3 becomes "3";
        // skipped without a mission or counter.
        if (m_MissionData != null && m_CounterText != null)
        {
            m_CounterText.UpdateText(m_MissionData.CharacterRequirementCount.ToString());
        }

        gameObject.SetActive(true);
        // Resets the bounce, stops the hint timer and hides the underline, leaving the active
        // button waiting for a reveal call.
        Hide();
    }

    /// <summary>
    /// Animate the buttons entrance. 
    /// Plays a "hint" after the animation completes.
    /// </summary>
    public void BounceIn()
    {
        if (m_IsShowing) { return; }

        m_IsShowing = true;

        m_BounceIn.StartBounce(OnButtonVisible);

        AudioManager.Instance.PlaySFX("TRBGRH_Haz_ButtonAppears");
    }

    public void BounceInImmediate(bool playHint)
    {
        if (m_IsShowing) { return; }

        m_IsShowing = true;

        // Stops any running bounce and reveals at once, with the hint played only if asked.
        m_BounceIn.StopBounce(true);
        OnButtonVisible(playHint);
    }

    public void FadeIn()
    {
        if (m_IsShowing) { return; }

        m_IsShowing = true;

        m_BounceIn.StopBounce(true);

        // Only active sprites are collected; each is set transparent and then faded to full alpha
        // over FADE_IN_TIME, calling OnButtonVisible at the end.
        GetComponentsInChildren(false, m_FadeableSprites);

        m_FadeableSprites.ForEach(x => x.Alpha = 0.0f);

        m_FadingCoroutine = this.StartStoppableCoroutine(FadeUtilities.FadeLandanoSprite(m_FadeableSprites, 1.0f, FADE_IN_TIME, OnButtonVisible));
    }

    public void OnButtonVisible()
    {
        OnButtonVisible(true);
    }

    private void OnButtonVisible(bool playHint)
    {
        // Ignores late callbacks that arrive while the button is not showing.
        if (!m_IsShowing) { return; }

        m_FadingCoroutine = null;

        if (!m_IsLineShown)
        {
            m_IsLineShown = true;
            m_ButtonLine.PlayRevealAnim();
        }

        // A started timer means a hint loop is already running, so no second one is begun.
        if (playHint && !m_HintTimer.IsStarted)
        {
            PlayHint();
        }
    }

    private void Hide()
    {
        m_HintTimer.Stop();
        m_BounceIn.Initialize(true);
        m_IsLineShown = false;

        m_ButtonLine.Hide();
    }

    private void PlayHint()
    {
        m_HintTimer.IsHandlingPauseManager = true;
        if (m_BounceHint != null)
        {
            // If the bounce hint is already running, no loop is set up by this call.
            if (!m_BounceHint.IsUpdating)
            {
                // Loop: timer done calls PlayBounceHint, the bounce end calls OnBounceHintDone,
                // and that restarts the timer, so the wait counts from the end of each bounce.
                m_HintTimer.m_OnDone = PlayBounceHint;
                m_BounceHint.Initialize(false);
                PlayBounceHint();
            }
        }
        else
        {
            m_HintTimer.m_OnDone = PlayPulseHint;
            PlayPulseHint();
        }
    }
    private void PlayBounceHint()
    {
        m_HintPulse.Play();
        AudioManager.Instance.PlaySFX("TRBGRH_Haz_ButtonRadar");
        m_BounceHint.StartBounce(OnBounceHintDone);
    }

    private void OnBounceHintDone()
    {
        m_HintTimer.Start();
    }

    private void PlayPulseHint()
    {
        m_HintPulse.Play();
        AudioManager.Instance.PlaySFX("TRBGRH_Haz_ButtonRadar");
        // Unlike the bounce variant, the timer restarts as soon as the pulse begins.
        m_HintTimer.Start();
    }

    #region VO
    private void PlayDisasterNameVO()
    {
        CodyController.sCodyVOData codyVOData;
        switch (m_DisasterType)
        {
            case GameEnums.eDisasterType.AVALANCHE:
                codyVOData = new CodyController.sCodyVOData("DIS_AVALANCHE_NAMES");
                break;

            case GameEnums.eDisasterType.EARTHQUAKE:
                codyVOData = new CodyController.sCodyVOData("DIS_EARTHQUAKE_NAME");
                break;

            case GameEnums.eDisasterType.MORBOTS:
                codyVOData = new CodyController.sCodyVOData("DIS_MORBOTS_NAME");
                break;

            case GameEnums.eDisasterType.VOLCANO:
                codyVOData = new CodyController.sCodyVOData("DIS_VOLCANO_NAME");
                break;

            case GameEnums.eDisasterType.WILDFIRE:
                codyVOData = new CodyController.sCodyVOData("DIS_WILDFIRE_NAME");
                break;

            // Unhandled types log an error and fall back to voice data built from a float.
            default:
                Debug.LogError("Something is wrong with the disaster type of this button. Maybe it needs to be implemented and added into the cases here?");
                codyVOData = new CodyController.sCodyVOData(1.0f);
                break;
        }

        // Stops whatever is playing so the name line starts cleanly.
        SingletonComponent<CodyController>.Instance.Stop();
        SingletonComponent<CodyController>.Instance.Play(codyVOData, CodyController.eAnimationType.Idle);
    }
    #endregion
}
