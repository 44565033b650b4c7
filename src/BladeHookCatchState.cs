/// <summary>
/// Starts the hooked reaction on the context's hookable and waits for its animation callback, then
/// finishes with the reel state next.
/// </summary>
public class BladeHookCatchState : BladeHookState
{
  public override void OnBegin()
  {
    base.OnBegin();

    m_BladeHookContext.Hookable.m_OnHookedAnimationDone = OnHookedAnimationDone;
    m_BladeHookContext.Hookable.OnHooked();

    AudioManager.Instance.PlaySFX("TRBGRH_BH_FlobsterHook", false, 0f, 1f);
  }

  protected virtual void OnHookedAnimationDone()
  {
    m_NextStateID = eBladeHookStateId.REEL_STATE;
    m_IsDone = true;
  }
}
