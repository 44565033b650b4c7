/*
 * Outro for the hook minigame. It registers OnOutroCompleted as the blade hook's outro-done
 * callback, then switches the blade hook to its outro state.
 */
using UnityEngine;

public class HookOutroState : MinigameOutroState
{
    public HookOutroState()
    : base()
    {
    }

    public override void OnBegin() {
        base.OnBegin();
        ((m_MinigameContext.MinigameController as HookController).BladeHookContext.GetState(eBladeHookStateId.OUTRO_STATE) as BladeHookOutroState).m_OnOutroDone = OnOutroCompleted;
        (m_MinigameContext.MinigameController as HookController).BladeHookContext.SetCurrentState(eBladeHookStateId.OUTRO_STATE);
    }
}
