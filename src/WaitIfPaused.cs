using System;
using System.Collections;
using UnityEngine;


/// <summary>
/// Coroutine instruction that keeps waiting while the game is paused.
/// </summary>
public class WaitIfPaused : IEnumerator
{
  // Private fields

  private Func<bool> m_Predicate;
  private bool m_WaitForEndOfFrame;

  // Public methods

  public WaitIfPaused(bool waitForEndOfFrame = false)
  {
    this.m_WaitForEndOfFrame = waitForEndOfFrame;
    this.Reset();
  }

  public object Current
  {
    get
    {
      return this.GetCurrentObject();
    }
  }

  public bool MoveNext()
  {
    // True while paused, so the coroutine waits another step. It finishes on the first unpaused
    // check, or at once when no PauseManager exists.
    return this.m_Predicate();
  }

  public void Reset()
  {
    this.m_Predicate = this.ShouldKeepWaiting;
  }

  // Auxiliary

  private object GetCurrentObject()
  {
    // A null yield waits one frame. Otherwise each step waits for the end of the frame.
    return this.m_WaitForEndOfFrame ? new WaitForEndOfFrame() : null;
  }

  private bool ShouldKeepWaiting()
  {
    return !PauseManager.IsInstanceNull && PauseManager.Instance.IsPaused;
  }
}
