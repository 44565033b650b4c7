/*
 * Runs the Bumblebee nitro minigame. It initializes the speed, nitro, car, background and threat
 * components, and feeds speed times m_GlobalTimeScale into the background, texture scrollers and
 * rotators each frame. It also places the car between two tap positions according to speed.
 * m_GlobalTimeScale is public shared state that the nitro rewrites during slow motion. A collected
 * nitro advances the progress bar and plays a half-second boost glide toward the end position,
 * followed by a one-second glide back while speed resets. The game ends after a collect animation
 * finishes with the progress bar complete.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Collections;
using TelraTia.LandanoAnimations;

public class BumblebeeVehicleController : MinigameController
{
    [SerializeField]
    private BumblebeeVehicle.SpeedController m_SpeedController;
    [SerializeField]
    private BumblebeeVehicle.NitroController m_NitroController;
    [SerializeField]
    private BumblebeeVehicle.BumblebeeCar m_Car;
    [SerializeField]
    private BumblebeeVehicle.ThreatController m_ThreatController;
    [SerializeField]
    private ProgressionBar m_ProgressBar;

    [Header("Level visuals")]
    [SerializeField]
    private LevelLayoutController m_BackgroundController;
    [SerializeField]
    private List<TextureScrollingComponent> m_TextureScrollers = new List<TextureScrollingComponent>();
    [SerializeField]
    private LandanoAnimator m_BumblebeeAnimator;
    [SerializeField]
    private string m_NitroCollectAnimation;
    [SerializeField]
    private string m_BumpAnimation;
    [SerializeField]
    private string m_IdleAnimation;
    [SerializeField]
    private Animation m_SpeedLines;

    [Header("Bumblebee car visuals")]
    [SerializeField]
    private List<RotateUpdate> m_RotateUpdates = new List<RotateUpdate>();
    [SerializeField]
    private Transform m_StartTapPosition;
    [SerializeField]
    private Transform m_EndTapPosition;
    /// <summary>
    /// Drives the boost glide, and then the reset glide, in turn. Null until the first nitro is
    /// collected.
    /// </summary>
    private ScaledTimer m_MoveTimer;

    /// <summary>
    /// Car position ratio between the start and end taps, used as the starting point of the boost
    /// glide.
    /// </summary>
    private float m_OldRatio;
    private int m_CollectedNitro;

    private bool m_IsGameOver;
    private int m_HitVOCount;
    /// <summary>
    /// Number of hits between hit voice lines. The counter starts at this value in
    /// LoadConfigValues, so the very first bump plays the line.
    /// </summary>
    private int m_HitVOCooldownCount;

    /// <summary>
    /// Caps the speed-driven car position. With 0.8, full speed puts the car 80% of the way to the
    /// end tap.
    /// </summary>
    private float m_MaxPositionPercentage = 1;
    private float m_ThreatDelayTime;
    private int m_NitroToCollect = 1;

    private const string CONFIG_KEY_AMOUNT_OF_NITRO_TO_COLLECT = "NitroMinigameAmountOfNitroToCollect";
    private const int DEFAULT_NITRO_TO_COLLECT = 5;

    private const string CONFIG_KEY_TIMES_HIT_FOR_VO = "NitroMinigameNbTimesHitForVO";
    private const int DEFAULT_TIMES_HIT_FOR_VO = 3;

    private const string CONFIG_KEY_END_TAP_X_POSITION = "NitroMinigameCarMoveToXPosition";
    private const string CONFIG_KEY_THREAT_DELAY_TIME = "NitroMinigameThreatDelayTime";
    private const float DEFAULT_THREAT_DELAY_TIME = 1f;

    private const string CONFIG_KEY_MAX_POSITION_PERCENTAGE = "NitroMinigameCarMaxPositionPercentage";
    private const float DEFAULT_MAX_POSITION_PERCENTAGE = 0.8f;

    private const float BOOST_TIME = 0.5f;

    //SFX
    [Header("SFX")]
    [SerializeField] private AudioClip m_EngineLoop;
    [SerializeField] private AudioClip m_OnHitSFX;
    private const string ENGINE_LOOP_SFX = "NITRO_ENGINE_LOOP";

    /// <summary>
    /// Written directly by the nitro during slow motion, and read by this class, the nitro and the
    /// scrolling visuals.
    /// </summary>
    public float m_GlobalTimeScale = 1f;

    public static BumblebeeVehicleController CastedInstance { get { return (BumblebeeVehicleController)MinigameController.Instance; } }

    public int CollectedNitro { get { return m_CollectedNitro; } }
    public float CurrentSpeed { get { return m_SpeedController.CurrentSpeed; } }
    public float MaxSpeed { get { return m_SpeedController.MaxSpeed; } }
    public float MinSpeed { get { return m_SpeedController.MinSpeed; } }
    public float MaxSpeedThreshold { get { return m_NitroController.MaxSpeedThreshold; } }

    public float GlobalTimeScale{
        get { return m_GlobalTimeScale; }
        set { m_GlobalTimeScale = value; }
    }

    public bool IsGameOver { get { return m_IsGameOver; } }
    public bool IsResettingSpeed { get { return m_SpeedController.IsResettingSpeed; } }

    private void Update()
    {
        if (!PauseManager.Instance.IsPaused)
        {
            // The background uses effective speed, so slow motion slows the scenery together with
            // the nitro.
            m_BackgroundController.OnSpeedControllerChange(CurrentSpeed * GlobalTimeScale);

            foreach (var scroller in m_TextureScrollers)
            {
                scroller.SpeedScale = GlobalTimeScale;
            }

            foreach (var rotation in m_RotateUpdates)
            {
                // Wheel or part rotation follows both speed and time scale, so it nearly stops
                // when either is near zero.
                rotation.TurnSpeedMultiplier = GlobalTimeScale * CurrentSpeed;
            }

            if(!m_IsGameOver)
            {
                MoveBumblebee();
            }
        }

        // This sits outside the pause check, so once the game is over the engine loop volume
        // tracks the time scale even while paused.
        if (m_IsGameOver)
        {
            AudioManager.Instance.SetLoopingSFXVolume(ENGINE_LOOP_SFX, GlobalTimeScale);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        StopLoopingSFX();
    }

    public override void Initialize()
    {
        // The config must load first, because the progress bar size and the end tap position
        // depend on it.
        LoadConfigValues();

        m_SpeedController.Initialize(this);
        m_NitroController.Initialize(this, OnNitroCollected);
        m_Car.Initialize();
        m_BackgroundController.Initialize();

        m_ProgressBar.Init(m_NitroToCollect);

        //Play SFX
        AudioManager.Instance.PlayLoopingSFX(ENGINE_LOOP_SFX, m_EngineLoop, 1f, true);

        base.Initialize();
    }

    public override void OnIntroCompleted()
    {
        m_SpeedController.SetEnable(true);
        // Threats are set up only after the intro, so no bumps happen before the player takes
        // control.
        m_ThreatController.Initialize(OnThreatBump);
        base.OnIntroCompleted();
    }

    public override void OnMinigameEnded()
    {
        StopLoopingSFX();

        base.OnMinigameEnded();
    }

    public void OnNitroCollected()
    {
        // The progress bar is told first and the counter is clamped afterwards. With 5 to collect,
        // a sixth collection still calls AddSuccess but leaves the count at 5.
        ++m_CollectedNitro;
        m_ProgressBar.AddSuccess();

        if (m_CollectedNitro > m_NitroToCollect)
        {
            m_CollectedNitro = m_NitroToCollect;
        }

        // Forces normal time so the boost glide and animation are not slowed.
        m_GlobalTimeScale = 1f;
        m_SpeedController.DisableTaps();
        // A new timer per collection, so a collection during a glide restarts the boost from
        // m_OldRatio.
        m_MoveTimer = new ScaledTimer(BOOST_TIME);
        m_MoveTimer.Start();
        m_MoveTimer.m_OnDone = OnBoostAnimationDone;

        // The end check waits for the collect animation's end callback, so the outro starts only
        // after the boost animation.
        PlayAnimation(m_NitroCollectAnimation, CheckForGameEnd);

        //Activate speed lines
        m_SpeedLines.gameObject.SetActive(true);
        // Forces the speed-lines clip to play a single time.
        m_SpeedLines.clip.wrapMode = WrapMode.Once;
        m_SpeedLines.Play();
    }

    public void OnThreatBump()
    {
        //Play SFX
        AudioManager.Instance.PlaySFX(m_OnHitSFX);

        m_SpeedController.BoostToHalfSpeed();

        PlayAnimation(m_BumpAnimation);

        ++m_HitVOCount;

        // Trace with a cooldown of 3: the count starts at 3, and the first hit makes it 4 and
        // plays the line, then resets it to 1. The next hits make 2 (no line) and 3 (line), so
        // later lines come every second hit.
        if (m_HitVOCount >= m_HitVOCooldownCount)
        {
            VOController.sVOInfo voInfo = new VOController.sVOInfo("TUTO_GENERIC_HIT");
            VOController.Instance.PlayVO(voInfo);

            m_HitVOCount = 1;
        }
    }
    public override void Pause()
    {
        base.Pause();
        m_BumblebeeAnimator.Speed = 0;
    }

    public override void Resume()
    {
        base.Resume();
        m_BumblebeeAnimator.Speed = 1;
    }

    private void LoadConfigValues()
    {
        m_NitroToCollect = ConfigurationManager.Instance.GetIntValue(CONFIG_KEY_AMOUNT_OF_NITRO_TO_COLLECT, DEFAULT_NITRO_TO_COLLECT);

        m_HitVOCooldownCount = ConfigurationManager.Instance.GetIntValue(CONFIG_KEY_TIMES_HIT_FOR_VO, DEFAULT_TIMES_HIT_FOR_VO);
        m_HitVOCount = m_HitVOCooldownCount;

        Vector3 newPos = m_EndTapPosition.position;
        // Falls back to the scene's own x when the key is absent. Only x is replaced.
        newPos.x = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_END_TAP_X_POSITION, m_EndTapPosition.position.x);
        m_EndTapPosition.position = newPos;

        m_MaxPositionPercentage = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_MAX_POSITION_PERCENTAGE, DEFAULT_MAX_POSITION_PERCENTAGE);

        m_ThreatDelayTime = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_THREAT_DELAY_TIME, DEFAULT_THREAT_DELAY_TIME);
    }

    private void CheckForGameEnd(string animation)
    {
        // Ends the game once. The flag stops later collect animations from re-entering the outro.
        if (!m_IsGameOver && m_ProgressBar.IsProgressComplete())
        {
            m_MinigameContext.SetCurrentState(eMinigameStateId.OUTRO_STATE);
            m_IsGameOver = true;
            m_SpeedController.SetEnable(false);
            m_ThreatController.StopLoopingSFX();
        }
    }

    private void PlayAnimation(string animationName, Action<string> onAnimationDone = null)
    {
        // Plays the clip once with the end callback, then switches the same table to loop mode,
        // adds the queue flag, and plays the idle clip afterward.
        Hashtable animationParameters = new Hashtable();
        animationParameters.Add(LandanoAnimator.eAnimationParameters.WRAP_MODE, WrapMode.Once);
        animationParameters.Add(LandanoAnimator.eAnimationParameters.CLIP_ENDED_CALLBACK, onAnimationDone);
        m_BumblebeeAnimator.Play(animationName, animationParameters);

        animationParameters[LandanoAnimator.eAnimationParameters.WRAP_MODE] = WrapMode.Loop;
        animationParameters.Add(LandanoAnimator.eAnimationParameters.QUEUE, true);
        m_BumblebeeAnimator.Play(m_IdleAnimation, animationParameters);
    }

    private void MoveBumblebee()
    {
        if (m_MoveTimer != null)
        {
            m_MoveTimer.TimeScale = GlobalTimeScale;
            m_MoveTimer.Update();
        }

        // Speed is measured from MinSpeed, so minimum speed maps to the start tap position.
        float xPos = CurrentSpeed - MinSpeed;
        float totalSpeed = MaxSpeed - MinSpeed;

        if (m_MoveTimer != null && m_MoveTimer.IsStarted)
        {
            // Glides from m_OldRatio to the end tap while boosting. During the reset the ratio is
            // inverted, so with m_OldRatio 0 the car runs from the end tap back to the start over
            // one second.
            m_Car.transform.position = Vector3.Lerp(m_StartTapPosition.position, m_EndTapPosition.position, 
                Mathf.Lerp(m_OldRatio, 1f, m_SpeedController.IsResettingSpeed ? 1f - m_MoveTimer.Ratio : m_MoveTimer.Ratio));
        }
        else
        {
            // For example, min 0, max 1, speed 0.5 and a cap of 0.8 give 0.5 × 0.8 = 0.4 of the
            // way. A speed outside the range clamps to 0 or 1 before the cap is applied.
            m_OldRatio = Mathf.Clamp01(xPos / totalSpeed) * m_MaxPositionPercentage;
            m_Car.transform.position = Vector3.Lerp(m_StartTapPosition.position, m_EndTapPosition.position,
                m_OldRatio);
        }
    }

    private void OnBoostAnimationDone()
    {
        m_SpeedController.ReEnableTaps();

        //Slow Decrease
        m_SpeedController.IsResettingSpeed = true;

        // Zero makes the reset glide end at the start tap position.
        m_OldRatio = 0;

        m_MoveTimer = new ScaledTimer(1f);
        m_MoveTimer.m_OnDone = () =>
        {
            // The reset flag clears only when the one-second glide finishes, and normal
            // speed-driven placement resumes on the next frame.
            m_SpeedController.IsResettingSpeed = false;
        };
        m_MoveTimer.Start();
    }

    private void StopLoopingSFX()
    {
        if (!AudioManager.IsInstanceNull)
        {
            // The volume is restored to 1 before stopping, because game over lowers it with the
            // time scale.
            AudioManager.Instance.SetLoopingSFXVolume(ENGINE_LOOP_SFX, 1f);
            AudioManager.Instance.StopLoopingSFX(ENGINE_LOOP_SFX);
        }

        m_ThreatController.StopLoopingSFX();
        m_NitroController.StopLoopingSFX();
    }
}
