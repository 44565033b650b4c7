/*
 * After the base delay handling, shows the floating crate with its floating sprite and animation.
 */
using UnityEngine;

public class FloatingCrateNormalState : HookableObjectNormalState
{
    public FloatingCrateNormalState()
    {
    }

    protected override void OnDelayTimerDone()
    {
        // Call base method
        base.OnDelayTimerDone();

        (m_HookableObjectContext as FloatingCrateContext).ShowFloatingSprite();
    }
}
