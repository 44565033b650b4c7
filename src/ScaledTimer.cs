using System;
using UnityEngine;

/// <summary>
/// Timer whose time runs TimeScale times as fast as the game's.
/// </summary>
[Serializable]
public class ScaledTimer : Timer
{
    protected float m_TimeScale = 1f;

    public ScaledTimer(float startTime, bool isHandlingPauseManager = false)
        : base(startTime, isHandlingPauseManager)
    {
    }

    public float TimeScale
    {
        get { return m_TimeScale; }
        set { m_TimeScale = value; }
    }

    protected override float DeltaTime
    {
        get { return Time.deltaTime * m_TimeScale; }
    }
}
