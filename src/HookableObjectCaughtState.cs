/*
 * On entering the caught state, plays the configured animation through the context's animation
 * controller. It skips the animation when there is no controller or the name is empty.
 */
using UnityEngine;

public class HookableObjectCaughtState : HookableObjectState
{
    #region Variables

    [SerializeField]
    protected string m_AnimationName;

    #endregion

    #region HookableObjectState implementation
    public override void OnBegin()
    {
        // Call base method
        base.OnBegin();

        // Play the caught animation
        if (m_HookableObjectContext.AnimationController != null && !string.IsNullOrEmpty(m_AnimationName))
        {
            m_HookableObjectContext.AnimationController.PlayAnimation(m_AnimationName);
        }       
    }
    #endregion
}
