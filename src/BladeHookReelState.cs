/*
 * Pulls the hook back toward the hook container each frame at the context's hook speed and redraws
 * the cord. Any hooked object is dragged along at the hook's position, 0.1 further along z. Once
 * the hook is within two units of the container, a hooked object is handed to the context as
 * caught and the state returns to idle.
 */
using UnityEngine;

public class BladeHookReelState : BladeHookState
{
  protected const float MIN_ARM_DISTANCE_THRESHOLD = 2f;
  
  public override void OnBegin()
  {
    base.OnBegin();

    AudioManager.Instance.PlaySFX("TRBGRH_BL_HookUp_START", false, 0f, 1f);
  }

  public override void UpdateState()
  {
    base.UpdateState();

    MoveHookTowardTarget();
    m_BladeHookContext.DrawCord();
  }

  protected virtual void MoveHookTowardTarget()
  {
    // The target keeps the hook's own z, so the hook moves only in x and y.
    Vector3 target = new Vector3(m_BladeHookContext.HookContainer.position.x, m_BladeHookContext.HookContainer.position.y, m_BladeHookContext.Hook.transform.position.z);
    // MoveTowards never overshoots, so the hook ends exactly on the target instead of passing it.
    m_BladeHookContext.Hook.transform.position = Vector3.MoveTowards(m_BladeHookContext.Hook.transform.position, target, m_BladeHookContext.HookSpeed * Time.deltaTime);

    if (m_BladeHookContext.Hookable != null)
    {
      m_BladeHookContext.Hookable.transform.position = new Vector3(m_BladeHookContext.Hook.transform.position.x, m_BladeHookContext.Hook.transform.position.y, m_BladeHookContext.Hook.transform.position.z + .1f);
    }

    // The two-unit margin ends the reel even if the hook isn't exactly on the container.
    if (Vector3.Distance(m_BladeHookContext.Hook.transform.position, target) <= MIN_ARM_DISTANCE_THRESHOLD)
    {
      if (m_BladeHookContext.Hookable != null)
      {
        m_BladeHookContext.OnHookableCaught();
      }

      m_NextStateID = eBladeHookStateId.IDLE_STATE;
      m_IsDone = true;
    }
  }
}
