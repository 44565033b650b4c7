using System;
using UnityEngine;

/// <summary>
/// The speed of a scrolling minigame as a ratio: 0 moves the objects at MinimumObjectSpeed, 1 at
/// MaximumObjectSpeed (world units per second, negative to the left). Accelerate and Decelerate
/// change the ratio by their rate per second; bullet time slows everything by a multiplier that
/// eases down inside a zone and back to 1 outside it.
/// </summary>
public class SpeedController : MonoBehaviour
{
    [SerializeField] protected float m_StartSpeedRatio = 0.5f;
    [SerializeField] protected float m_MinimumObjectSpeed = -1000.0f;
    [SerializeField] protected float m_MaximumObjectSpeed = -3000.0f;
    [SerializeField] protected float m_MinimumBulletTimeMultiplier = 0.25f;
    [SerializeField] protected float m_BulletTimeChangePerSecond = 2.0f;
    [SerializeField] protected GameObject m_SpeedLines;

    public Action<float> m_OnSpeedRatioUpdated;
    public Action<float> m_OnBulletTimeUpdated;
    public Action m_OnReachedMaxSpeedRatio;

    protected float m_CurrentSpeedRatio;
    protected float m_BulletTimeMultiplier = 1.0f;

    public float StartSpeedRatio { get { return m_StartSpeedRatio; } }

    public float MaximumObjectSpeed { get { return m_MaximumObjectSpeed; } }

    public float MinimumObjectSpeed
    {
        get { return m_MinimumObjectSpeed; }
        set { m_MinimumObjectSpeed = value; }
    }

    /// <summary>
    /// Setting the ratio tells m_OnSpeedRatioUpdated, and m_OnReachedMaxSpeedRatio when it reaches 1.
    /// </summary>
    public float CurrentSpeedRatio
    {
        get { return m_CurrentSpeedRatio; }
        set
        {
            bool wasAtMax = m_CurrentSpeedRatio >= 1.0f;
            m_CurrentSpeedRatio = Mathf.Clamp01(value);

            UpdateAllMovingObjects();

            if (!wasAtMax && m_CurrentSpeedRatio >= 1.0f && m_OnReachedMaxSpeedRatio != null)
            {
                m_OnReachedMaxSpeedRatio();
            }
        }
    }

    public float BulletTimeMultiplier
    {
        get { return m_BulletTimeMultiplier; }
        set
        {
            m_BulletTimeMultiplier = value;

            if (m_OnBulletTimeUpdated != null)
            {
                m_OnBulletTimeUpdated(m_BulletTimeMultiplier);
            }
        }
    }

    public void Initialize()
    {
        m_BulletTimeMultiplier = 1.0f;
        m_CurrentSpeedRatio = m_StartSpeedRatio;
    }

    public void Accelerate(float ratePerSecond)
    {
        CurrentSpeedRatio = m_CurrentSpeedRatio + ratePerSecond * Time.deltaTime;
    }

    public void Decelerate(float ratePerSecond)
    {
        CurrentSpeedRatio = m_CurrentSpeedRatio - ratePerSecond * Time.deltaTime;
    }

    public void UpdateBulletTimeInsideZone()
    {
        UpdateBulletTime(m_MinimumBulletTimeMultiplier);
    }

    public void UpdateBulletTimeOutsideZone()
    {
        UpdateBulletTime(1.0f);
    }

    /// <summary>
    /// Gives the current ratio to the moving objects again.
    /// </summary>
    public void UpdateAllMovingObjects()
    {
        if (m_OnSpeedRatioUpdated != null)
        {
            m_OnSpeedRatioUpdated(m_CurrentSpeedRatio);
        }
    }

    public void ActivateSpeedLines()
    {
        if (m_SpeedLines != null)
        {
            m_SpeedLines.SetActive(true);
        }
    }

    protected void UpdateBulletTime(float target)
    {
        if (m_BulletTimeMultiplier != target)
        {
            BulletTimeMultiplier = Mathf.MoveTowards(m_BulletTimeMultiplier, target, m_BulletTimeChangePerSecond * Time.deltaTime);
        }
    }
}
