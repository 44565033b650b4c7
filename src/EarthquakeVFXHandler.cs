/*
 * Adds earthquake effects to the search VFX. Sparks get random start delays between 0 and 3 s. A
 * pause-aware timer flickers the emergency light and restarts itself with a new random 2–5 s
 * interval each time. When a shake is triggered, the overlay anchor is also shaken by 5 units in x
 * and y for the shake duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EarthquakeVFXHandler : SearchVFXHandler
{
    private const float MIN_DURATION = 0f;
    private const float MAX_DURATION = 3f;
    private const float MIN_EMERGENCY_CYCLE = 2f;
    private const float MAX_EMERGENCY_CYCLE = 5f;

    [SerializeField]
    protected FlickeringLightSource m_EmergencyLight;
    [SerializeField]
    protected GameObject m_OverlayAnchor;
    [SerializeField]
    protected List<ParticleSystem> m_Sparks = new List<ParticleSystem>();

    private Timer m_EmergencyTimer;

    protected override void Awake()
    {
        base.Awake();

        InitializeSparks();

        // Its zero duration is replaced at once, because ResetEmergencyTimer starts it with a
        // random interval.
        m_EmergencyTimer = new Timer(MIN_DURATION, false);
        m_EmergencyTimer.IsHandlingPauseManager = true;
        m_EmergencyTimer.m_OnDone = OnEmergencyTimerEnded;
        ResetEmergencyTimer();
    }

    protected override void Update()
    {
        base.Update();
        m_EmergencyTimer.Update();
    }

    protected void InitializeSparks()
    {
        foreach (ParticleSystem spark in m_Sparks)
        {
            ParticleSystem.MainModule spartMain = spark.main;
            // Each spark gets its own random delay so they do not all fire together; assigning
            // through the MainModule updates the particle system.
            spartMain.startDelay = Random.Range(MIN_DURATION, MAX_DURATION);

            if (m_InitOnAwake)
            {
                spark.Play();
            }
        }
    }

    protected void ResetEmergencyTimer()
    {
        m_EmergencyTimer.Start(Random.Range(MIN_EMERGENCY_CYCLE, MAX_EMERGENCY_CYCLE));
    }

    protected void OnEmergencyTimerEnded()
    {
        m_EmergencyLight.Animate();
        // Restarting here with a fresh random interval keeps the flicker repeating for as long as
        // Update ticks the timer.
        ResetEmergencyTimer();
    }

    protected override void TriggerShake()
    {
        // A zero shake duration skips both the base shake and the overlay tween.
        if (m_ShakeDuration == 0f)
        {
            return;
        }

        base.TriggerShake();

        Hashtable iTweenOptions = new Hashtable();
        iTweenOptions.Add("x", 5f);
        iTweenOptions.Add("y", 5f);
        iTweenOptions.Add("time", m_ShakeDuration);

        iTween.ShakePosition(m_OverlayAnchor, iTweenOptions);
    }
}
