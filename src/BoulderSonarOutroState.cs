/*
 * Outro state that marks itself done 3.7 seconds after it begins. The delay is counted by a timer
 * ticked from its own Update.
 */
using UnityEngine;

public class BoulderSonarOutroState : MinigameOutroState
{
    private const float OUTRO_TIMER_TIME = 3.7f;

    private Timer m_OutroTimer = new Timer(OUTRO_TIMER_TIME);

    protected virtual void Update()
    {
        m_OutroTimer.Update();
    }

    public override void OnBegin()
    {
        base.OnBegin();

        m_OutroTimer.m_OnDone = OutroIsDone;
        m_OutroTimer.Start();
    }

    protected virtual void OutroIsDone()
    {
        IsDone = true;
    }
}
