/*
 * Base for the hook states: Awake copies the serialized id into StateId, and AssignContext keeps a
 * typed reference to the hook context. OnVOHintEnded passes the end of a hint back to the context,
 * which restarts its countdown.
 */
using UnityEngine;

public class BladeHookState : CommonState
{
  [TypeSafeEnum(typeof(eBladeHookStateId))]
  public string m_BladeHookStateId;

  protected BladeHookContext m_BladeHookContext;

  protected virtual void Awake()
  {
    StateId = m_BladeHookStateId;
  }

  public override void AssignContext(Context context)
  {
    base.AssignContext(context);

    if (context is BladeHookContext)
    {
      m_BladeHookContext = m_CurrentContext as BladeHookContext;
    }
  }

  public virtual void PlayVOHint()
  {
  }

  protected virtual void OnVOHintEnded()
  {
    m_BladeHookContext.OnVOHintEnded();
  }
}
