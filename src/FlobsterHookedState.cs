using UnityEngine;

/// <summary>
/// Shows the front art before playing the hooked animation.
/// </summary>
public class FlobsterHookedState : HookableObjectHookedState
{
    #region HookableObjectHookedState implementation
    public override void OnBegin()
    {
        // Call base method
        base.OnBegin();

        (m_HookableObjectContext as FlobsterContext).FaceCamera();
        (m_HookableObjectContext as FlobsterContext).FrontAnimation.Play(m_AnimationName);
    }
    #endregion
}
