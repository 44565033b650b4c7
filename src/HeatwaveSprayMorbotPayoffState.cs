/*
 * Payoff variant that also resets walking progress and stops the walk loop.
 */
using UnityEngine;

public class HeatwaveSprayMorbotPayoffState : HeatwaveSprayPayoffState
{
    public override void OnBegin()
    {
        base.OnBegin();

        m_HeatwaveSprayContext.WalkingFrame = 0.0f;
        m_HeatwaveSprayContext.StopWalkSFX();
    }
}
