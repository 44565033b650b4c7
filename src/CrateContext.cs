/*
 * Crates start out unreleased. Init resets the animation and enters the none state instead of the
 * normal state, and Release resets the animation again and moves the crate into the normal state.
 */
using UnityEngine;

public class CrateContext : HookableObjectContext
{
    #region HookableObjectContext implementation

    public override void Init()
    {
        if (m_AnimationController != null)
        {
            m_AnimationController.Initialize();
        }

        SetCurrentState(eHookableObjectStateId.NONE_STATE);
    }
    #endregion

    #region Publics and Internals

    public virtual void Release()
    {
        if (m_AnimationController != null)
        {
            m_AnimationController.Initialize();
        }

        SetCurrentState(eHookableObjectStateId.NORMAL_STATE);
    }
    #endregion
}
