using System;
using UnityEngine;

/// <summary>
/// A hand that taps once on a point and stays there until stopped. m_OnTapDone is called when the
/// tap animation ends, or after m_TapDuration when there is none.
/// </summary>
public class HandTapHint : TapHint
{
    [SerializeField] protected float m_TapDuration = 1.0f;

    public Action m_OnTapDone;

    protected float m_TapTime;
    protected bool m_IsTapDone;

    protected override void Update()
    {
        m_TapTime += Time.deltaTime;
        base.Update();
    }

    public override void StartHint()
    {
        m_TapTime = 0.0f;
        m_IsTapDone = false;
        base.StartHint();
    }

    protected override bool IsPassDone()
    {
        return !m_IsTapDone && ((m_Animation != null) ? !m_Animation.isPlaying : m_TapTime >= m_TapDuration);
    }

    protected override void OnPassDone()
    {
        m_IsTapDone = true;

        if (m_OnTapDone != null)
        {
            m_OnTapDone();
        }
    }
}
