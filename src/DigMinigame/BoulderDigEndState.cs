/*
 * Final boulder state: on entry it plays the idle animation on whichever front or back object is
 * active and stops the looping engine sound.
 */
using UnityEngine;

namespace DigMinigame {
  public class BoulderDigEndState : BoulderDigBaseState
  {
    #region Constants

    private const string IDLE_ANIM_NAME = "Idle"; 

    #endregion

    #region Constructor

    public BoulderDigEndState() : base()
    {
      m_BoulderDigStateId = eBoulderDigStateId.END_STATE;
    }

    #endregion

    #region Methods

    public override void OnBegin()
    {
      base.OnBegin();

      m_Context.ActiveAnimation.Play(IDLE_ANIM_NAME);

      m_Context.StopEngineSFX();
    }

    #endregion
  }
}
