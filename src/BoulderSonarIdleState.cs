/*
 * Repeats the Idle clip with pauses between plays. OnBegin plays it at once. When BoulderSonar
 * reports that Idle finished, a 2 s timer is restarted, and its callback plays Idle again. The
 * timer is ticked in UpdateState rather than Unity's Update. OnEnd stops it so a pending replay
 * does not fire after the state is left. The cycle depends on the Idle clip not looping, because
 * looping clips never report finishing.
 */
using UnityEngine;

public class BoulderSonarIdleState : BoulderSonarState
{
    protected const float TIME_BETWEEN_IDLE = 2f;
    protected const string IDLE_ANIMATION_NAME = "Idle";

    protected Timer m_IdleTimer = new Timer(TIME_BETWEEN_IDLE);

    protected override void Awake()
    {
        base.Awake();
        m_IdleTimer.IsHandlingPauseManager = true;
        m_IdleTimer.m_OnDone = StartIdleAnimation;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (m_IdleTimer != null)
        {
            m_IdleTimer.Stop();
            m_IdleTimer = null;
        }
    }

    public override void OnBegin()
    {
        base.OnBegin();
        StartIdleAnimation();
    }

    public override void OnEnd()
    {
        base.OnEnd();
        m_IdleTimer.Stop();
    }

    public override void UpdateState()
    {
        base.UpdateState();
        m_IdleTimer.Update();
    }

    public override void OnAnimationFinished(string animationName)
    {
        base.OnAnimationFinished(animationName);

        // If we're proceeding with idle and 
        // This animation is an idle one, restart the timer
        if (animationName.Equals(IDLE_ANIMATION_NAME) )
        {
            RestartIdleTimer();
        }
    }

    protected virtual void RestartIdleTimer()
    {
        m_IdleTimer.Start(TIME_BETWEEN_IDLE);
    }

    protected virtual void StartIdleAnimation()
    {
        m_BoulderSonar.PlayAnimation( IDLE_ANIMATION_NAME );
    }
}
