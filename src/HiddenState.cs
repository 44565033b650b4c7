/// <summary>
/// After its start animation, hides the human; if a hide-done callback is set, switches to
/// not-spawned before calling it.
/// </summary>
public class HiddenState : HumanState
{
    protected override void OnStartAnimationDone()
    {
        m_Human.SetVisible(false);

        if (m_Human.m_OnHideDoneDelegate != null)
        {
            m_Human.SetCurrentState(eHumanStateId.NOT_SPAWNED_STATE);
            m_Human.m_OnHideDoneDelegate();
        }

        base.OnStartAnimationDone();
    }
}
