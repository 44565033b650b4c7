/*
 * Base for scene objects that follow a power state and mirror it on an optional no-power sign.
 * Awake applies the serialized starting state through Init, which uses the immediate variants so
 * the object starts in place without transitions. OnPowerUp and OnPowerShutDown are the animated
 * variants. Subclasses override both pairs and call the base so m_IsPoweredUp and the sign stay in
 * step.
 */
using System;
using UnityEngine;

public class ElectrifiedObject : MonoBehaviour
{
    protected bool m_IsPoweredUp;

    [SerializeField]
    protected NoPowerSign m_NoPowerSign;
    [SerializeField]
    protected bool m_IsPoweredUpOnAwake;

    /// <summary>
    /// One-shot callbacks: OnObjectOnline and OnObjectOffline invoke them once and then clear them,
    /// so a caller must reassign one before each transition it wants to hear about.
    /// </summary>
    public virtual System.Action OnPowerUpAnimationCompleted { get; set; }
    public virtual System.Action OnPowerDownAnimationCompleted { get; set; }

    protected virtual void Awake()
    {
        Init(m_IsPoweredUpOnAwake);
    }

    public virtual void Init(bool isPowerOn)
    {
        if (isPowerOn)
        {
            OnPowerUpImmediate();
        }
        else
        {
            OnPowerShutDownImmediate();
        }
    }

    public virtual void OnPowerUp()
    {
        m_IsPoweredUp = true;
        if (m_NoPowerSign != null)
        {
            m_NoPowerSign.OnPowerUp();
        }
    }

    public virtual void OnPowerShutDown()
    {
        m_IsPoweredUp = false;
        if (m_NoPowerSign != null)
        {
            m_NoPowerSign.OnPowerShutDown();
        }
    }

    /// <summary>
    /// Hints are shown only through the no-power sign; without a sign, ShowHint and HideHint do
    /// nothing.
    /// </summary>
    public virtual void ShowHint()
    {
        if (m_NoPowerSign != null)
        {
            m_NoPowerSign.Reveal();
        }
    }

    public virtual void HideHint()
    {
        if (m_NoPowerSign != null)
        {
            m_NoPowerSign.Hide();
        }
    }

    protected virtual void OnPowerUpImmediate()
    {
        m_IsPoweredUp = true;
        if (m_NoPowerSign != null)
        {
            m_NoPowerSign.OnPowerUpImmediate();
        }
    }

    protected virtual void OnPowerShutDownImmediate()
    {
        m_IsPoweredUp = false;
        if (m_NoPowerSign != null)
        {
            m_NoPowerSign.OnPowerShutDownImmediate();
        }
    }

    protected virtual void OnObjectOnline()
    {
        if (OnPowerUpAnimationCompleted != null)
        {
            OnPowerUpAnimationCompleted();
            OnPowerUpAnimationCompleted = null;
        }
    }

    protected virtual void OnObjectOffline()
    {
        if (OnPowerDownAnimationCompleted != null)
        {
            OnPowerDownAnimationCompleted();
            OnPowerDownAnimationCompleted = null;
        }
    }
}
