/*
 * Idle state of the hook game: on a touch it throws if the context is ready. It plays a random
 * hint line, not the same one twice in a row. With no lines configured, it reports the hint ended
 * right away so the countdown restarts.
 */
using System.Collections.Generic;
using UnityEngine;

public class BladeHookIdleState : BladeHookState
{
  protected int m_LastVOHintIndex;

  [SerializeField]
  protected List<string> m_VOHints = new List<string>();

  public override void OnTouchBegan(TouchEvent evt)
  {
    base.OnTouchBegan(evt);
    
    if (m_BladeHookContext.IsHookReady())
    {
      // The arm animation follows the touch before the throw starts.
      m_BladeHookContext.ArmController.UpdateAnimation(evt);
      m_BladeHookContext.ThrowHook(evt);
    }
  }

  public override void PlayVOHint()
  {
    base.PlayVOHint();

    if (m_VOHints.Count > 0)
    {
      VOController.Instance.PlayRandomVONotSameTwiceInARow(m_VOHints.ToArray(), ref m_LastVOHintIndex, true, false, 0, null, OnVOHintEnded, 0f);
    }
    else
    {
      OnVOHintEnded();
    }
  }
}
