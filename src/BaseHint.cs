using System;
using UnityEngine;

/// <summary>
/// A hint shown to the player: StartHint shows the hint object and plays its animation, the hint
/// ends when that animation stops (never when it has none or loops) or when it is stopped, and
/// OnHintEnd is then called.
/// </summary>
public class BaseHint : MonoBehaviour
{
    [SerializeField] protected GameObject m_HintObject;
    [SerializeField] protected Animation m_Animation;
    [SerializeField] protected string m_AnimationName;

    protected bool m_IsHinting;

    public Action OnHintEnd { get; set; }

    public bool IsHinting { get { return m_IsHinting; } }

    protected virtual void Update()
    {
        if (m_IsHinting && IsPassDone())
        {
            OnPassDone();
        }
    }

    public virtual void StartHint()
    {
        m_IsHinting = true;

        if (m_HintObject != null)
        {
            m_HintObject.SetActive(true);
        }

        if (m_Animation != null)
        {
            m_Animation.Stop();

            if (string.IsNullOrEmpty(m_AnimationName))
            {
                m_Animation.Play();
            }
            else
            {
                m_Animation.Play(m_AnimationName);
            }
        }
    }

    public virtual void StopHint()
    {
        if (!m_IsHinting)
        {
            return;
        }

        m_IsHinting = false;

        if (m_Animation != null)
        {
            m_Animation.Stop();
        }

        if (m_HintObject != null)
        {
            m_HintObject.SetActive(false);
        }

        OnHintEnded();
    }

    public virtual void EndHint()
    {
        StopHint();
    }

    protected virtual bool IsPassDone()
    {
        return m_Animation != null && !m_Animation.isPlaying;
    }

    protected virtual void OnPassDone()
    {
        StopHint();
    }

    protected virtual void OnHintEnded()
    {
        if (OnHintEnd != null)
        {
            OnHintEnd();
        }
    }
}
