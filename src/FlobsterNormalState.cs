using UnityEngine;

/// <summary>
/// Replaces the base so the flobster's own StartBehaviour with its delayed start is used.
/// </summary>
public class FlobsterNormalState : HookableObjectNormalState
{
    #region HookableObjectNormalState implementation
    protected override void OnDelayTimerDone()
    {
        // Play the animation
        if (m_HookableObjectContext.AnimationController != null && !string.IsNullOrEmpty(m_AnimationName))
        {
            m_HookableObjectContext.AnimationController.PlayAnimation(m_AnimationName);
        }

        // Start the behaviour
        if (m_Behaviour != null)
        {
            (m_Behaviour as FlobsterFollowItweenPath).StartBehaviour();
        }
    }
    #endregion
}
