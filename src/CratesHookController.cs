/*
 * Releases crates in batches. After the base intro, and after each objective that is not the last,
 * it moves up to the configured count of crates out of the none state, taking them in list order.
 */
using UnityEngine;

public class CratesHookController : HookController
{
    [SerializeField]
    protected int m_CratesCountToReleaseOnCatch = 2;

    #region HookController implementation
    public override void PlayIntro()
    {
        base.PlayIntro();
        // This must come after base.PlayIntro, whose Init calls put every crate back into the none
        // state.
        ReleaseCrates();
    }

    protected override void OnMoreObjectiveToGet()
    {
        base.OnMoreObjectiveToGet();
        ReleaseCrates();
    }
    #endregion

    #region Publics and Internals

    protected virtual void ReleaseCrates()
    {
        for (int i = 0; i < m_CratesCountToReleaseOnCatch; i++)
        {
            CrateContext nextUnreleasedCrate = GetNextUnreleasedCrate();
            if (nextUnreleasedCrate != null)
            {
                nextUnreleasedCrate.Release();
            }
        }
    }

    protected virtual CrateContext GetNextUnreleasedCrate()
    {
        foreach (HookableObjectContext hookableObjectContext in m_Hookables)
        {
            if (hookableObjectContext.CurrentState.StateId == eHookableObjectStateId.NONE_STATE)
            {
                // A hookable in the none state that is not a crate gives null, which the caller
                // skips. The loop relies on Release taking each crate out of the none state.
                return hookableObjectContext as CrateContext;
            }
        }

        return null;
    }
    #endregion
}
