/*
 * Holds a 0–1 intensity for a sprayable minigame target and advances it on each unpaused frame.
 * While increasing, the ratio climbs at a fixed rate. While decreasing, it falls at a rate that
 * accelerates the longer it decreases, and that rate decays back toward 0 while increasing.
 * Reaching 1 and reaching 0 raise callbacks once, and subclasses hook UpdateIntensityLevel,
 * UpdateVisual and the reach handlers. Enabling and disabling the component registers and
 * unregisters it with the MinigameController.
 */
using UnityEngine;

public class SpraySpot : MinigameTargettableObject, IMinigameObject
{
    #region Delegates

    public delegate void IntensityReachLevel0(SpraySpot spot);

    public delegate void IntensityReachLevel1();

    #endregion

    #region Constants

    /// <summary>
    /// Default of 0.05 per second: a forced spot goes from 0 to 1 in 20 s.
    /// </summary>
    protected const float INTENSITY_INCREASE_RATE = 0.05f;
    protected const float INTENSITY_MAX_DECREASE_RATE = 3f;
    protected const float INTENSITY_DECREASE_RATE_CHARGE = 1f;
    /// <summary>
    /// While increasing, the decrease rate bleeds off at half the speed it builds, so a spot lit
    /// again briefly keeps part of its momentum when it falls again.
    /// </summary>
    protected const float DECREASING_DEACREASE_RATE_MULTIPLYER = -0.5f;
    protected const float INCREASING_DEACREASE_RATE_MULTIPLYER = 1f;

    #endregion

    #region Members

    public IntensityReachLevel0 m_OnIntensityReachLevel0;
    public IntensityReachLevel1 m_OnIntensityReachLevelMax;

    [SerializeField] protected float m_IntensityIncreasingRate = INTENSITY_INCREASE_RATE;
    [SerializeField] protected float m_IntensityMaxDecreacingRate = INTENSITY_MAX_DECREASE_RATE;
    [SerializeField] protected float m_IntensityDecreacingRateChange = INTENSITY_DECREASE_RATE_CHARGE;
    [Range(0f, 1f)][SerializeField] protected float m_IntensityRatio;
    protected bool m_IntensityIncreasing;
    protected float m_IntensityDecreaseRate;
    protected bool m_MaxIntensityReach;
    /// <summary>
    /// Set the first time intensity is allowed to rise; the level-0 event requires it, so a spot
    /// that starts at 0 and never rose does not report reaching 0.
    /// </summary>
    protected bool m_IntensityStart;
    /// <summary>
    /// Set when level 0 is reported and never cleared in SpraySpot, so that event fires at most
    /// once per object unless a subclass clears it.
    /// </summary>
    protected bool m_IntensityStop;

    protected Timer m_DecreasingDelayTimer = new Timer(0, false);

    #endregion



    #region Unity Methods

    public virtual void Start()
    {
        // Without force, a spot starts rising only if its serialized ratio is above 0; a spot at 0
        // waits for IncreasingIntensity(true).
        IncreasingIntensity();
    }

    protected virtual void Update()
    {
        // Paused frames skip both the intensity change and the delay timer.
        if (!PauseManager.Instance.IsPaused)
        {
            m_DecreasingDelayTimer.Update();
            UpdateIntensityLevel();
            UpdateVisual();
        }
    }

    #endregion

    #region IMinigameObject implementation
    public void OnEnable()
    {
        RegisterToController();
    }

    public void OnDisable()
    {
        UnregisterFromController();
    }

    public virtual void Initialize() { }

    public virtual void Begin() { }

    public virtual void Pause() { }

    public virtual void Resume() { }

    public virtual void End() { }
    #endregion

    #region Properties

    public float IntensityRatio { get { return m_IntensityRatio; }
        set { m_IntensityRatio = value; }
    }

    public virtual bool IntensityIncreasing { get { return m_IntensityIncreasing; } }

    public virtual bool MaxIntensityReach {  get { return m_MaxIntensityReach; } }

    public virtual bool IntensityStart { get { return m_IntensityStart; } }

    public virtual bool IntensityStop { get { return m_IntensityStop; } }

    #endregion

    #region Methods

    #region Intensity

    public virtual void IncreasingIntensity(bool force = false)
    {
        // Cancels a pending delayed decrease so it cannot switch the spot back to decreasing when
        // the delay ends; the timer itself is not stopped here.
        m_DecreasingDelayTimer.m_OnDone = null;
        if (force || m_IntensityRatio > 0f)
        {
            m_IntensityIncreasing = true;
            m_IntensityStart = true;
        }
    }

    public virtual void DecreasingIntensity(float startingDelay)
    {
        // While a delay is already running, further calls are ignored and the first delay stands.
        if (!m_DecreasingDelayTimer.IsStarted)
        {
            m_DecreasingDelayTimer.m_OnDone = DecreasingIntensity;
            m_DecreasingDelayTimer.Start(startingDelay);
        }
    }

    protected virtual void DecreasingIntensity()
    {
        m_DecreasingDelayTimer.m_OnDone = null;
        m_IntensityIncreasing = false;
    }


    protected virtual void UpdateIntensityLevel()
    {
        if (m_IntensityIncreasing)
        {
            UpdateDecreasingRate(true);
            UpdateRatio(m_IntensityIncreasingRate);
            // The max event fires once per climb; m_MaxIntensityReach resets only after level 0 is
            // reached.
            if (m_IntensityRatio == 1 && !m_MaxIntensityReach)
            {
                m_MaxIntensityReach = true;
                OnIntensityReachLevelMax();
            }
        }
        else
        {
            UpdateDecreasingRate();
            // Example with the defaults, starting from a rate of 0: the rate grows by 1 per
            // second, so the ratio drops by about t²/2, and a full spot empties in about 1.4 s,
            // before the rate reaches its cap of 3.
            UpdateRatio(-1f * m_IntensityDecreaseRate);
            if (m_IntensityRatio == 0 && m_IntensityStart && !m_IntensityStop)
            {
                m_IntensityStop = true;
                OnIntensityReachLevel0();
                m_MaxIntensityReach = false;
            }
        }
    }

    protected virtual void UpdateDecreasingRate(bool decreasing = false)
    {
        // The parameter named decreasing is true on the increasing path, where it selects the −0.5
        // multiplier that shrinks the rate.
        float multiplyier = decreasing ? DECREASING_DEACREASE_RATE_MULTIPLYER : INCREASING_DEACREASE_RATE_MULTIPLYER;
        m_IntensityDecreaseRate += multiplyier * m_IntensityDecreacingRateChange * Time.deltaTime;
        // Clamping at 0 keeps an increasing spot from building up a negative decrease rate.
        m_IntensityDecreaseRate = Mathf.Clamp(m_IntensityDecreaseRate, 0, m_IntensityMaxDecreacingRate);
    }

    protected virtual void UpdateRatio(float intensityRate)
    {
        m_IntensityRatio += intensityRate * Time.deltaTime;
        // Clamp01 makes the exact checks for 0 and 1 reachable.
        m_IntensityRatio = Mathf.Clamp01(m_IntensityRatio);
    }

    #endregion







    protected virtual void UpdateVisual() { }

    protected virtual void OnIntensityReachLevel0()
    {
        if (m_OnIntensityReachLevel0 != null)
        {
            m_OnIntensityReachLevel0(this);
        }
    }

    protected virtual void OnIntensityReachLevelMax()
    {
        if (m_OnIntensityReachLevelMax != null)
        {
            m_OnIntensityReachLevelMax();
        }
    }

    public void RegisterToController()
    {
        if (!MinigameController.IsInstanceNull)
        {
            MinigameController.Instance.Register(this);
        }
    }

    public void UnregisterFromController()
    {
        if (!MinigameController.IsInstanceNull)
        {
            MinigameController.Instance.Unregister(this);
        }
    }

    #endregion
}
