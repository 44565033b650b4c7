/*
 * Idle state that resets walking progress, stops the walk loop, and starts its clip only if that
 * clip is not already playing, so re-entering does not restart it.
 */
using UnityEngine;

public class HeatwaveSprayIdleState  : HeatwaveSprayState
{
    public override void OnBegin()
    {
        base.OnBegin();

        m_HeatwaveSprayContext.WalkingFrame = 0.0f;


        m_HeatwaveSprayContext.StopWalkSFX();

        if (!m_HeatwaveSprayContext.HeatwaveAnimation.IsPlaying(m_Animation))
        {
            m_HeatwaveSprayContext.HeatwaveAnimation.Play(m_Animation);
        }
    }
}
