using System;
using UnityEngine;

/// <summary>
/// Countdown ticked by its owner: Update must be called every frame. m_OnUpdate is called on
/// each tick while started, m_OnDone once StartTime seconds have passed. The timer is stopped
/// before m_OnDone is called, so the callback may start it again.
/// </summary>
[Serializable]
public class Timer
{
    public delegate void OnDone();

    public OnDone m_OnDone;
    public OnDone m_OnUpdate;

    [SerializeField]
    protected float m_StartTime;
    [SerializeField]
    protected bool m_IsHandlingPauseManager;

    protected float m_TimeSpent;
    protected bool m_IsStarted;
    protected bool m_IsDone;

    public Timer()
        : this(0f)
    {
    }

    public Timer(float startTime, bool isHandlingPauseManager = false)
    {
        m_StartTime = startTime;
        m_IsHandlingPauseManager = isHandlingPauseManager;
    }

    /// <summary>
    /// The duration, in seconds.
    /// </summary>
    public float StartTime
    {
        get { return m_StartTime; }
        set { m_StartTime = value; }
    }

    public float TimeSpent
    {
        get { return m_TimeSpent; }
    }

    /// <summary>
    /// TimeSpent over StartTime, from 0 to 1.
    /// </summary>
    public float Ratio
    {
        get { return (m_StartTime > 0f) ? Mathf.Clamp01(m_TimeSpent / m_StartTime) : (m_IsDone ? 1f : 0f); }
    }

    public bool IsStarted
    {
        get { return m_IsStarted; }
    }

    public bool IsDone
    {
        get { return m_IsDone; }
    }

    /// <summary>
    /// When set, the timer does not advance while the PauseManager is paused.
    /// </summary>
    public bool IsHandlingPauseManager
    {
        get { return m_IsHandlingPauseManager; }
        set { m_IsHandlingPauseManager = value; }
    }

    protected virtual float DeltaTime
    {
        get { return Time.deltaTime; }
    }

    public void Start()
    {
        m_TimeSpent = 0f;
        m_IsDone = false;
        m_IsStarted = true;
    }

    public void Start(float startTime)
    {
        m_StartTime = startTime;
        Start();
    }

    public void Restart()
    {
        Start();
    }

    /// <summary>
    /// Stops without calling m_OnDone; TimeSpent keeps its value.
    /// </summary>
    public void Stop()
    {
        m_IsStarted = false;
    }

    public void Reset()
    {
        m_IsStarted = false;
        m_IsDone = false;
        m_TimeSpent = 0f;
    }

    public void Update()
    {
        if (!m_IsStarted || (m_IsHandlingPauseManager && !PauseManager.IsInstanceNull && PauseManager.Instance.IsPaused))
        {
            return;
        }

        m_TimeSpent = Mathf.Min(m_TimeSpent + DeltaTime, m_StartTime);

        if (m_OnUpdate != null)
        {
            m_OnUpdate();
        }

        // m_OnUpdate may have stopped or restarted the timer.
        if (m_IsStarted && m_TimeSpent >= m_StartTime)
        {
            m_IsStarted = false;
            m_IsDone = true;

            if (m_OnDone != null)
            {
                m_OnDone();
            }
        }
    }
}
