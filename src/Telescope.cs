/*
 * Telescope that plays an energize clip on power-up. A repeating timer then queues a randomly
 * chosen activated clip, with a 2 s pause after each. Shutting down clears and stops the timer and
 * plays the idle-off clip.
 */
using UnityEngine;

public class Telescope : ElectrifiedObject
{
    protected const string POWER_ON_ANIM = "Energize";
    protected const string POWER_OFF_ANIM = "IdleOff";

    [SerializeField] protected Animation m_TeleScope;
    protected string[] m_IdleOnAnimations = new string[]
    {
        "Activated01",
        "Activated02",
        "Activated03"
    };

    private Timer m_PowerUpTimer = new Timer(2.0f, false);

    protected override void Awake()
    {
        base.Awake();
        m_PowerUpTimer.IsHandlingPauseManager = true;
        m_PowerUpTimer.m_OnDone = OnTimerDone;
    }

    protected virtual void Update()
    {
        m_PowerUpTimer.Update();
    }

    public override void OnPowerUp()
    {
        base.OnPowerUp();
        m_TeleScope.Play(POWER_ON_ANIM);
        m_PowerUpTimer.m_OnDone = OnTimerDone;
        // The timer waits for the energize clip's length, so the first activated clip follows it.
        m_PowerUpTimer.Start(m_TeleScope[POWER_ON_ANIM].length);
    }

    public override void OnPowerShutDown()
    {
        base.OnPowerShutDown();
        m_PowerUpTimer.m_OnDone = null;
        m_PowerUpTimer.Stop();
        m_TeleScope.Play(POWER_OFF_ANIM);
    }

    protected override void OnPowerUpImmediate()
    {
        base.OnPowerUpImmediate();
        // Skips the energize clip and goes straight into the activated cycle.
        OnTimerDone();
    }

    protected override void OnPowerShutDownImmediate()
    {
        base.OnPowerShutDownImmediate();
        // Reuses the animated shutdown, which also clears the timer before playing IdleOff.
        OnPowerShutDown();
    }

    protected virtual void OnTimerDone()
    {
        if (m_IsPoweredUp)
        {
            // Integer Random.Range excludes its upper bound, so the index is 0, 1 or 2. Example: a
            // 3 s clip rearms the timer for 5 s.
            string clipToPlay = m_IdleOnAnimations[Random.Range(0, m_IdleOnAnimations.Length)];
            m_TeleScope.PlayQueued(clipToPlay);
            m_PowerUpTimer.Start(m_TeleScope[clipToPlay].length + 2);
        }
    }
}
