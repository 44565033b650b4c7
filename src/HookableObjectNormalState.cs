using UnityEngine;

/// <summary>
/// Normal, catchable state: waits m_DelayTime, then animates and starts the optional behaviour.
/// </summary>
public class HookableObjectNormalState : HookableObjectState
{
    #region Variables

    [SerializeField]
    protected HookableObjectBehaviour m_Behaviour; // Do some behaviour such as shooting, jumping, moving...

    [SerializeField]
    protected string m_AnimationName;

    [SerializeField]
    protected float m_DelayTime;

    protected Timer m_DelayTimer = new Timer();

    #endregion

    #region HookableObjectState implementation
    public override void OnBegin()
    {
        // Call base method
        base.OnBegin();

        // Prepare a delayer
        m_DelayTimer.m_OnDone = OnDelayTimerDone;
        // A zero delay still waits for the first UpdateState before the behaviour starts.
        m_DelayTimer.Start(m_DelayTime);
    }

    public override void UpdateState()
    {
        // Call base method
        base.UpdateState();

        // Update timer
        m_DelayTimer.Update();

        // Update behaviour
        if (m_Behaviour != null && m_Behaviour.IsEnable)
        {
            m_Behaviour.UpdateBehaviour();
        }
    }

    /// <summary>
    /// Stopping here ends any running tween when the object leaves the normal state, e.g. when
    /// hooked.
    /// </summary>
    public override void OnEnd()
    {
        // Call base method
        base.OnEnd();

        // Make sure each behaviour is finished
        if (m_Behaviour != null)
        {
            // Called even if the delay never ran out and the behaviour never started.
            m_Behaviour.StopBehaviour();
        }
    }
    #endregion

    #region Event Handling

    protected virtual void OnDelayTimerDone()
    {
        // Play the animation
        if (m_HookableObjectContext.AnimationController != null && !string.IsNullOrEmpty(m_AnimationName))
        {
            m_HookableObjectContext.AnimationController.PlayAnimation(m_AnimationName);
        }

        // Start the behaviour
        if (m_Behaviour != null)
        {
            m_Behaviour.StartBehaviour();
        }
    }
    #endregion
}
