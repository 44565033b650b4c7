/*
 * Idle state in which the boulder waits for a path. On entry it plays the idle animation and
 * starts a five-second hint timer; when the timer fires, the context shows a hint and, on
 * alternating firings, a sequence of voice lines plays. UpdateState ticks the timer only when the
 * game is not paused. OnEnd hides hints, stops the timer and halts any voice line before the move
 * state takes over.
 */
using UnityEngine;
using System.Collections.Generic;

namespace DigMinigame {
  public class BoulderDigIdleState : BoulderDigBaseState
  {
    #region Constants

    private const string IDLE_ANIM_NAME = "Idle"; 

    private const float BASE_HINT_TIMER = 5.0f;
    
    #endregion

    #region Fields

    /// <summary>
    /// Static, so the alternation is shared by every idle state instance and survives leaving and
    /// re-entering idle.
    /// </summary>
    protected static int m_HintCounter = 0;

    protected Timer m_HintTimer = new Timer(BASE_HINT_TIMER);

    #endregion

    #region Constructor

    public BoulderDigIdleState() : base() 
    {
      m_BoulderDigStateId = eBoulderDigStateId.IDLE_STATE;
      NextStateID = eBoulderDigStateId.MOVE_STATE;
    }

    #endregion

    #region Methods

    protected override void OnDestroy()
    {
      base.OnDestroy();

      if (m_HintTimer != null)
      {
        m_HintTimer.Stop();
        m_HintTimer = null;
      }
    }

    public override void OnBegin()
    {
      base.OnBegin();

      m_Context.ActiveAnimation.Play(IDLE_ANIM_NAME);

      // The timer's done callback is set again on each entry before the timer starts.
      m_HintTimer.m_OnDone = ShowHint;
      m_HintTimer.Start();
    }

    public override void UpdateState()
    {
      base.UpdateState();

      // The timer is not advanced while paused, so time spent paused does not count toward the
      // hint delay.
      if (PauseManager.Instance.IsPaused)
      {
        return;
      }

      m_HintTimer.Update();
    }

    public override void OnEnd()
    {
      m_Context.HideHint();
      m_HintTimer.Stop();

      if (!CodyController.IsInstanceNull)
      {
        CodyController.Instance.Stop();
      }

      base.OnEnd();
    }

    protected virtual void ShowHint()
    {
      m_Context.ShowHint();

      // Voice lines play when the counter is 0. It then goes to 1, and on the next call to 2,
      // which resets it to 0, so the 1st, 3rd, 5th hints have voice.
      if (m_HintCounter == 0)
      {
        PlayHintVO();
      }

      m_HintCounter++;

      if (m_HintCounter == 2)
      {
        m_HintCounter = 0;
      }
    }

    protected virtual void PlayHintVO()
    {
      List<string> vos = new List<string>();

      // Only VOLCANO and WILDFIRE add an opening line; any other disaster starts directly with the
      // shared lines.
      switch (MissionManager.Instance.CurrentDisaster)
      {
        case GameEnums.eDisasterType.VOLCANO:
          vos.Add("TUTO_BO_DIG_06");
          break;

        case GameEnums.eDisasterType.WILDFIRE:
          vos.Add("TUTO_BO_DIG_07");
          break;
      }
      
      vos.Add("TUTO_BO_DIG_08");
      vos.Add("TUTO_BO_DIG_09");
      vos.Add("TUTO_BO_DIG_10");
      vos.Add("TUTO_BO_DIG_15");

      CodyController.Instance.Play(vos.ToArray(), CodyController.eAnimationType.Idle, false, true);
    }

    #endregion
  }
}
