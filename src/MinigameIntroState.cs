/*
 * Opening state: locks input, plays the controller's intro and hides panels instantly; on end it
 * reports intro completion to the context, and the active state follows.
 */
using UnityEngine;

public class MinigameIntroState : MinigameCommonState {

   public override void AssignContext(Context context) {
      base.AssignContext(context);

      m_MinigameStateId = eMinigameStateId.INTRO_STATE;
      StateId = m_MinigameStateId;
      m_NextStateID = eMinigameStateId.ACTIVE_STATE;
   }



   public override void OnBegin() {
      base.OnBegin();

      m_MinigameContext.MinigameController.DisableTouches();
      m_MinigameContext.MinigameController.PlayIntro();
      m_MinigameContext.HidePanels(true);
   }



   public override void OnEnd() {
      base.OnEnd();

      m_MinigameContext.OnIntroCompleted( );
   }
}
