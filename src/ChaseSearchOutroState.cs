using System;
using UnityEngine;

/// <summary>
/// Puts the light out and plays the body clip m_Animation; once it has played, fires
/// m_OnOutroDone and ends.
/// </summary>
public class ChaseSearchOutroState : ChaseSearchState
{
    [SerializeField]
    protected string m_Animation = "idle";

    public Action m_OnOutroDone;

    protected Timer m_OutroTimer = new Timer(0f, false);

    public override void OnBegin()
    {
        base.OnBegin();

        m_ChaseSearchContext.StopLightsAnimation();
        m_ChaseSearchContext.SearchLight.StopLight();
        m_ChaseSearchContext.BodyAnimation.Play(m_Animation);

        m_OutroTimer.IsHandlingPauseManager = true;
        m_OutroTimer.m_OnDone = OnOutroTimerDone;
        m_OutroTimer.Start(m_ChaseSearchContext.BodyAnimation[m_Animation].length);
    }

    public override void UpdateState()
    {
        base.UpdateState();
        m_OutroTimer.Update();
    }

    protected virtual void OnOutroTimerDone()
    {
        if (m_OnOutroDone != null)
        {
            m_OnOutroDone();
        }

        m_IsDone = true;
    }
}
