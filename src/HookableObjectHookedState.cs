/*
 * On entering the hooked state, deactivates the animation controller, faces it south and plays the
 * hooked animation, then starts a pause-aware timer. When the timer ends after the configured
 * hooking time, the context's hooked-animation-done callback is raised.
 */
using UnityEngine;

public class HookableObjectHookedState : HookableObjectState
{
    #region Variables

    [SerializeField]
    protected string m_AnimationName;

    [SerializeField]
    protected float m_HookingTime;

    protected Timer m_HookingTimer = new Timer();

    #endregion

    #region HookableObjectState implementation

    public override void OnBegin()
    {
        // Call base method
        base.OnBegin();

        // Reset orientation
        if (m_HookableObjectContext.AnimationController != null)
        {
            m_HookableObjectContext.AnimationController.IsActive = false;
            m_HookableObjectContext.AnimationController.SetOrientation(PuppetAnimation.eDirections.SOUTH);

            // Play animation
            if (!string.IsNullOrEmpty(m_AnimationName))
            {
                m_HookableObjectContext.AnimationController.PlayAnimation(m_AnimationName);
            }
        }

        // Prepare a delayer
        m_HookingTimer.IsHandlingPauseManager = true;
        m_HookingTimer.m_OnDone = OnHookingTimerDone;
        // UpdateState ticks this timer. Subclasses that override OnHookingTimerDone must call the
        // base so the context callback still fires.
        m_HookingTimer.Start(m_HookingTime);
    }

    public override void UpdateState()
    {
        // Call base method
        base.UpdateState();

        // Update timer
        m_HookingTimer.Update();
    }
    #endregion

    #region Event Handling

    protected virtual void OnHookingTimerDone()
    {
        m_HookableObjectContext.OnHookedAnimationDone();
    }
    #endregion
}
