using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A controller for the boulder sonar minigame.
/// </summary>
public class BoulderSonarController : MinigameController
{
    /// <summary>
    /// The power-up animation takes 1.0 seconds and 0.3 seconds for the fade.
    /// </summary>
    const float GENERATOR_POWERUP_TIME = 1.3f;

    /// <summary>
    /// How long should the game wait after the last user input to remind them that there are circuits left to repair?
    /// </summary>
    protected const float HINT_TIME = 10f;

    /// <summary>
    /// A controller for the nanite repairs.
    /// </summary>
    [SerializeField]
    protected NaniteController m_NaniteController = null;

    /// <summary>
    /// A controller to handle the projection aspects of the minigame.
    /// </summary>
    [SerializeField]
    protected ProjectionController m_ProjectionController = null;

    /// <summary>
    /// A controller for the canvas used to draw into the map.
    /// </summary>
    [SerializeField]
    protected ProjectionCanvasController m_ProjectionCanvasController = null;

    /// <summary>
    /// A controller for the underground circuitry.
    /// </summary>
    [SerializeField]
    private UndergroundCircuitController m_CircuitController = null;

    /// <summary>
    /// A progression bar to prompt the user to repair the underground circuitry.
    /// </summary>
    [SerializeField]
    protected ProgressionBar m_ProgressionBar = null;

    /// <summary>
    /// A reference to the rocky boulder.
    /// </summary>
    [SerializeField]
    protected BoulderSonar m_Boulder = null;

    /// <summary>
    /// A reference to the echoes.
    /// </summary>
    [SerializeField]
    protected Echoes m_Echoes = null;

    /// <summary>
    /// How long should the game wait after the last user input to remind them that there are circuits left to repair?
    /// </summary>
    protected Timer m_HintTimer = new Timer(HINT_TIME);

    /// <summary>
    /// How frequently Cody should provide some feedback.
    /// </summary>
    int m_VOFrequency = 2;

    /// <summary>
    /// A timer for smashing the boulder.
    /// </summary>
    Timer m_SmashTimer = new Timer();

    /// <summary>
    /// A timer to wait for the generator to be powered up.
    /// </summary>
    Timer m_GeneratorPowerupTimer = new Timer(GENERATOR_POWERUP_TIME);

    /// <summary>
    /// A reference to the hand tap hint.
    /// </summary>
    [SerializeField]
    protected HandTapHint m_HandTapHint = null;

    /// <summary>
    /// Counts echoes so Cody's feedback line plays only on every m_VOFrequency-th echo; it starts
    /// at m_VOFrequency so the very first echo qualifies (2 % 2 == 0).
    /// </summary>
    int m_EchoCount = 0;
    /// <summary>
    /// Set when a repair finishes so the next smash sends a probe along its path instead of
    /// revealing an area.
    /// </summary>
    bool m_IsSendingProbe = false;
    /// <summary>
    /// While true, new touches no longer trigger a smash, and the next smash plays the full-screen
    /// reveal.
    /// </summary>
    bool m_IsDoingFinalReveal = false;

    /// <summary>
    /// Checked first in OnSmashFistsHitGround, so the initial reveal takes priority over every
    /// other smash outcome and is consumed once.
    /// </summary>
    bool m_InitialSmash = false;

    /// <summary>
    /// How close the last echo landed; OFF_TARGET and NEAR_TARGET pick both the sound and Cody's
    /// feedback line.
    /// </summary>
    public enum eEchoType
    {
        ON_TARGET,
        NEAR_TARGET,
        OFF_TARGET
    }

    /// <summary>
    /// Echo colour when the nearest broken circuit is inside the projection circle.
    /// </summary>
    protected static readonly Color VISIBLE_CIRCUIT_COLOR = new Color(70f / 255f, 221f / 255f, 86f / 255f);
    /// <summary>
    /// Echo colours at the edge of the circle (yellow) and one radius or more beyond it (red);
    /// values in between are lerped.
    /// </summary>
    protected static readonly Color NEAR_CIRCUIT_COLOR = new Color(248f / 255f, 234f / 255f, 11f / 255f);
    protected static readonly Color FAR_CIRCUIT_COLOR = new Color(1f, 0f, 0f);

    public ProjectionController Projection
    {
        get { return m_ProjectionController; }
    }

    public BoulderSonar Boulder
    {
        get { return m_Boulder; }
    }

    protected void Update()
    {
        m_SmashTimer.Update();
        m_GeneratorPowerupTimer.Update();

        m_HintTimer.Update();
    }

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();

        m_ProjectionController.Initialize();
        m_ProgressionBar.Init(m_CircuitController.Generators.Count);
        m_Boulder.Init();

        m_EchoCount = m_VOFrequency;

        // All three timers follow the pause manager so pausing freezes smash, power-up and hint
        // timing.
        m_SmashTimer.IsHandlingPauseManager = true;
        m_SmashTimer.m_OnDone = OnSmashFistsHitGround;

        m_GeneratorPowerupTimer.IsHandlingPauseManager = true;
        m_GeneratorPowerupTimer.m_OnDone = OnGeneratorPoweredUp;

        m_HintTimer.IsHandlingPauseManager = true;
        m_HintTimer.m_OnDone = OnHintTimerCompleted;
    }

    /// <summary>
    /// Plays the intro.
    /// </summary>
    public override void PlayIntro()
    {
        // Don't play anything.
    }

    /// <summary>
    /// Called when the intro is completed.
    /// </summary>
    public override void OnIntroCompleted()
    {
        base.OnIntroCompleted();

        // Restarted after each idle period, so the hint reappears every HINT_TIME seconds until
        // input stops it.
        m_HintTimer.Start();

        FTUXTouch();

        // Cancel all touches on a coroutine to avoid cancelling the tutorial touch.
        StartCoroutine("WaitOneFrame");
    }

    /// <summary>
    /// Waits a single frame before cancelling touches.
    /// </summary>
    /// <returns>The one frame.</returns>
    protected IEnumerator WaitOneFrame()
    {
        // Waits until the end of the frame so the tutorial tap hint is not cancelled with the
        // other touches; input stays off until OnTapDone turns it back on.
        yield return new WaitForEndOfFrame();
        TouchManager.Instance.CancelAllTouches();
        TouchManager.Instance.IsHandlingTouches = false;
    }

    /// <summary>
    /// Gets the nearest unrepaired broken circuit overlapping the projection.
    /// </summary>
    /// <returns>The nearest overlapping broken circuit.</returns>
    public virtual CircuitConnection GetNearestOverlappingBrokenCircuit()
    {
        CircuitConnection result = null;
        float distance = float.MaxValue;

        Vector2 cameraPosition = new Vector2(m_ProjectionController.ProjectionCamera.transform.position.x, m_ProjectionController.ProjectionCamera.transform.position.y);

        // Unlike GetNearestBrokenCircuit, only circuits whose position lies inside the projection
        // collider count; returns null when none do.
        foreach (CircuitConnection connection in m_CircuitController.BrokenCircuits)
        {
            if (connection.IsRepaired)
            {
                continue;
            }

            Vector2 circuitPosition = new Vector2(connection.transform.position.x, connection.transform.position.y);
            if (!m_ProjectionController.ProjectionCameraCollider.OverlapPoint(circuitPosition))
            {
                continue;
            }

            float newDistance = Vector2.Distance(cameraPosition, circuitPosition);
            // The null check makes the first candidate win even if its distance equals
            // float.MaxValue.
            if (result == null || newDistance < distance)
            {
                result = connection;
                distance = newDistance;
            }
        }

        return result;
    }

    /// <summary>
    /// Gets the nearest broken circuit to the center of the projection.
    /// </summary>
    /// <returns>The nearest broken circuit.</returns>
    public virtual CircuitConnection GetNearestBrokenCircuit()
    {
        CircuitConnection result = null;
        float distance = float.MaxValue;

        Vector2 cameraPosition = new Vector2(m_ProjectionController.ProjectionCamera.transform.position.x, m_ProjectionController.ProjectionCamera.transform.position.y);

        // Considers every unrepaired circuit, inside the projection or not; returns null when all
        // are repaired.
        foreach (CircuitConnection connection in m_CircuitController.BrokenCircuits)
        {
            if (connection.IsRepaired)
            {
                continue;
            }

            Vector2 circuitPosition = new Vector2(connection.transform.position.x, connection.transform.position.y);

            float newDistance = Vector2.Distance(cameraPosition, circuitPosition);
            if (result == null || newDistance < distance)
            {
                result = connection;
                distance = newDistance;
            }
        }

        return result;
    }

    /// <summary>
    /// Called when a probe has reached a generator.
    /// </summary>
    public virtual void OnProbeReachedGenerator()
    {
        m_GeneratorPowerupTimer.Start();
    }

    /// <summary>
    /// Called when the generator is powered up.
    /// </summary>
    public virtual void OnGeneratorPoweredUp()
    {
        m_ProjectionCanvasController.ErasePath();
        AudioManager.Instance.StopLoopingSFX("TRBGRH_BS_ElectricityMoves_LOOP");
        AudioManager.Instance.PlaySFX("TRBGRH_BS_PowerUp");
    }

    /// <summary>
    /// Called when the generator is no longer powered up.
    /// </summary>
    public virtual void OnGeneratorLostPower()
    {
        // Don't do anything.
    }

    /// <summary>
    /// Shuts down all the generators, for full reveal sake.
    /// </summary>
    public virtual void ShutDownElectricity()
    {
        // Passes true to ShutDown on every generator, whatever its current state.
        for (int i = 0; i < m_CircuitController.Generators.Count; i++)
        {
            m_CircuitController.Generators[i].ShutDown(true);
        }
    }

    /// <summary>
    /// Called when nanites have finished repairing a circuit.
    /// </summary>
    public virtual void OnRepairFinished()
    {
        // Hides the area and re-arms the hint, then smashes with m_IsSendingProbe set so the fist
        // landing sends the next probe.
        m_ProjectionController.HideArea(false);
        m_HintTimer.Start();

        m_Boulder.Smash();
        m_SmashTimer.Start(m_Boulder.SmashFistsHitGroundTime);

        m_IsSendingProbe = true;
    }

    /// <summary>
    /// Called when the area has been revealed.
    /// </summary>
    public virtual void OnAreaRevealed()
    {
        CircuitConnection overlappingBrokenCircuit = GetNearestOverlappingBrokenCircuit();
        if (overlappingBrokenCircuit != null)
        {
            m_ProjectionController.RecenterOnBrokenCircuit(overlappingBrokenCircuit.transform.position);

            // Tells the nanites this is the last site when at most one circuit is still counted as
            // broken, which suppresses the keep-going line.
            m_NaniteController.StartNaniteRepairSequence(overlappingBrokenCircuit, m_CircuitController.NumberOfBrokenCircuits <= 1);
        }
        else
        {
            // Nothing found under the projection: the area is hidden again and the player is left
            // to tap elsewhere.
            m_ProjectionController.HideArea(true);
            m_HintTimer.Start();
        }
    }

    /// <summary>
    /// Called when the projection path has been followed and the generator powered up.
    /// </summary>
    /// <param name="generator">The generator that got powered up.</param>
    public virtual void OnProjectionPathHidden(UndergroundGenerator generator)
    {
        generator.PowerUpElectrifiedObjects();
        m_ProgressionBar.AddSuccess();
        m_ProjectionController.OnDone();

        // Once the last generator is lit, one more smash with m_IsDoingFinalReveal set plays the
        // full-map reveal.
        if (m_CircuitController.AreAllGeneratorActivated())
        {
            m_Boulder.Smash();
            m_SmashTimer.Start(m_Boulder.SmashFistsHitGroundTime);
            m_IsDoingFinalReveal = true;
        }
    }

    /// <summary>
    /// Starts the initial map reveal sequence.
    /// </summary>
    /// <param name="playSmashAnimation">Whether or not the smash animation should play.</param>
    public virtual void PlayInitialReveal(bool playSmashAnimation = false)
    {
        // Must be set before OnSmashFistsHitGround runs, whether via the timer or directly, so the
        // smash opens the map.
        m_InitialSmash = true;

        if (playSmashAnimation)
        {
            m_Boulder.Smash();
            m_SmashTimer.Start(m_Boulder.SmashFistsHitGroundTime);
        }
        else
        {
            OnSmashFistsHitGround();
        }
    }

    /// <summary>
    /// Called on the initial map reveal sequence is completed.
    /// </summary>
    public virtual void OnInitialRevealCompleted()
    {
        m_MinigameContext.ProceedToNextState();
    }

    /// <summary>
    /// Called when the final map reveal sequence is completed.
    /// </summary>
    public virtual void OnFinalRevealCompleted()
    {
        // Marks the current state done; the boulder victory animation plays after.
        m_MinigameContext.CurrentState.IsDone = true;

        m_Boulder.OnVictory();
    }

    /// <summary>
    /// Called at the beginning of the minigame for the FTUX.
    /// </summary>
    protected virtual void FTUXTouch()
    {
        m_HintTimer.Stop();

        m_CircuitController.HideHint();

        // Assign the callback before starting the hint so the tutorial tap is never missed.
        m_HandTapHint.m_OnTapDone = OnTapDone;

        Vector3 ftuxCircuitPosition = GetFTUXCircuitPosition();

        m_HandTapHint.StartHint(ftuxCircuitPosition);
    }

    /// <summary>
    /// Called when the hand tap hint is done.
    /// </summary>
    protected virtual void OnTapDone()
    {
        Vector3 ftuxCircuitPosition = GetFTUXCircuitPosition();

        m_ProjectionController.FTUXTouch(ftuxCircuitPosition);
        m_Boulder.Smash();
        m_SmashTimer.Start(m_Boulder.SmashFistsHitGroundTime);
        // The tutorial tap clears both flags so its smash takes the ordinary area-and-echo path.
        m_IsSendingProbe = false;
        m_IsDoingFinalReveal = false;

        // Drops any touch queued during the tutorial, then reenables input disabled by
        // WaitOneFrame.
        TouchManager.Instance.CancelAllTouches();
        TouchManager.Instance.IsHandlingTouches = true;
    }

    /// <summary>
    /// Gets the FTUX broken circuit's position.
    /// </summary>
    /// <returns>The FTUX broken circuit's position.</returns>
    protected virtual Vector3 GetFTUXCircuitPosition()
    {
        return m_CircuitController.GetFTUXCircuitPosition();
    }

    /// <summary>
    /// Shows the echoes.
    /// </summary>
    protected virtual void ShowEchoes()
    {
        CircuitConnection nearestBrokenCircuit = GetNearestBrokenCircuit();
        if (nearestBrokenCircuit != null)
        {
            eEchoType echoType = eEchoType.ON_TARGET;

            Vector2 circuitPosition = new Vector2(nearestBrokenCircuit.transform.position.x, nearestBrokenCircuit.transform.position.y);
            Vector2 cameraPosition = new Vector2(m_ProjectionController.ProjectionCamera.transform.position.x, m_ProjectionController.ProjectionCamera.transform.position.y);

            m_Echoes.transform.position = new Vector3(m_ProjectionController.TouchedWorldPosition.x, m_ProjectionController.TouchedWorldPosition.y, m_Echoes.transform.position.z);

            float distance = Vector2.Distance(circuitPosition, cameraPosition);
            // Inside the projection circle the echo is always ON_TARGET and green.
            if (distance <= m_ProjectionController.ProjectionCameraCollider.radius)
            {
                m_Echoes.PlayWaves(VISIBLE_CIRCUIT_COLOR, new Vector2(m_ProjectionController.ProjectionCamera.orthographicSize * 2.5f, m_ProjectionController.ProjectionCamera.orthographicSize * 2f));
                AudioManager.Instance.PlaySFX("TRBGRH_BS_SonarWaves_3");
            }
            else
            {
                // Distance beyond the circle edge in radii, clamped: with radius 10 and distance
                // 15, (15 - 10) / 10 = 0.5, halfway from yellow to red.
                float dist = distance - m_ProjectionController.ProjectionCameraCollider.radius;
                float clampedDistance = dist / (m_ProjectionController.ProjectionCameraCollider.radius);
                clampedDistance = Mathf.Clamp01(clampedDistance);
                Color echoColor = Color.Lerp(NEAR_CIRCUIT_COLOR, FAR_CIRCUIT_COLOR, clampedDistance);
                m_Echoes.PlayWaves(echoColor, new Vector2(m_ProjectionController.ProjectionCamera.orthographicSize * 2.5f, m_ProjectionController.ProjectionCamera.orthographicSize * 2f));
                // Only one radius or more past the edge clamps to exactly 1 and counts as
                // OFF_TARGET; anything closer is NEAR_TARGET.
                if (clampedDistance == 1.0f)
                {
                    echoType = eEchoType.OFF_TARGET;
                    AudioManager.Instance.PlaySFX("TRBGRH_BS_SonarWaves_1");
                }
                else
                {
                    echoType = eEchoType.NEAR_TARGET;
                    AudioManager.Instance.PlaySFX("TRBGRH_BS_SonarWaves_2");
                }
            }

            // With frequency 2 Cody comments on echoes 2, 4, 6 and so on of the count, skipping
            // the ones between.
            if (m_EchoCount % m_VOFrequency == 0)
            {
                if (echoType == eEchoType.OFF_TARGET)
                {
                    // Off-target draws from the whole list of lines; other echo types use the
                    // single entry keyed by type.
                    SingletonComponent<CodyController>.Instance.Play(CodyVOs.m_SonarEchoOffTargetVOs.ToArray(), CodyController.eAnimationType.Idle, true);
                }
                else
                {
                    SingletonComponent<CodyController>.Instance.Play(CodyVOs.m_SonarEchoVOs[echoType], CodyController.eAnimationType.Idle, false);
                }
            }

            // Incremented only when a broken circuit exists, so echoes with nothing to find do not
            // advance the feedback cadence.
            m_EchoCount++;
        }
    }

    /// <summary>
    /// Called when the hint has not received any input in a while.
    /// </summary>
    protected virtual void OnHintTimerCompleted()
    {
        m_CircuitController.ShowHint();
        m_HintTimer.Start();
    }

    /// <summary>
    /// Gets called when the fists have hit the ground.
    /// </summary>
    private void OnSmashFistsHitGround()
    {
        AudioManager.Instance.PlaySFX("TRBGRH_BS_BoulderHit");

        // Order matters: initial reveal, then probe, then final reveal, then a plain sonar echo;
        // each smash takes only the first matching branch.
        if (m_InitialSmash)
        {
            m_InitialSmash = false;
            // Reveal is centred 40 units below the boulder.
            m_ProjectionCanvasController.InitialReveal(m_Boulder.transform.position + new Vector3(0f, -40f, 0f));
        }
        else if (m_IsSendingProbe)
        {
            Probe probe = m_CircuitController.GetNextProbe();

            m_ProjectionCanvasController.FollowPath(probe);
            // Cleared so a later smash falls through to the echo branch.
            m_IsSendingProbe = false;
            AudioManager.Instance.PlayLoopingSFX("TRBGRH_BS_ElectricityMoves_LOOP", "TRBGRH_BS_ElectricityMoves_START", "TRBGRH_BS_ElectricityMoves_LOOP", "TRBGRH_BS_ElectricityMoves_END");
        }
        else if (m_IsDoingFinalReveal)
        {
            m_ProjectionCanvasController.FinalReveal(m_Boulder.transform.position + new Vector3(0f, -40f, 0f));

            m_HintTimer.Stop();
        }
        else
        {
            m_ProjectionController.ShowArea();
            ShowEchoes();
        }
    }

    public override bool OnTouchBegan(TouchEvent evt)
    {
        bool touchSuccessful = m_ProjectionController.OnTouchBegan(evt);

        // Taps are ignored for smashing once the final reveal has begun, but the result of the
        // projection's touch handling is still returned.
        if (touchSuccessful && !m_IsDoingFinalReveal)
        {
            m_Boulder.Smash();
            m_SmashTimer.Start(m_Boulder.SmashFistsHitGroundTime);
            m_IsSendingProbe = false;
            m_IsDoingFinalReveal = false;

            m_HintTimer.Stop();

            m_CircuitController.HideHint();
        }

        return touchSuccessful;
    }
}
