/*
 * After the base hooking timer notifies the context, switches the floating crate to its hooked
 * sprite.
 */
using UnityEngine;

public class FloatingCrateHookedState : HookableObjectHookedState
{
    public FloatingCrateHookedState()
    {
    }

    protected override void OnHookingTimerDone()
    {
        // Call base method
        base.OnHookingTimerDone();

        (m_HookableObjectContext as FloatingCrateContext).ShowHookedSprite();
    }
}
