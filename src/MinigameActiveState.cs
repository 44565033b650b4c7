/*
 * Declares the three minigame state ids and the active phase, which enables input, starts play and
 * slides panels in, then disables input and hides panels when it ends.
 */
using UnityEngine;

public class eMinigameStateId : TypeSafeEnum {
   public static implicit operator eMinigameStateId( string value ) {
      return ImplicitOperator( value ) as eMinigameStateId;
   }

   public static readonly eMinigameStateId INTRO_STATE = new eMinigameStateId( );
   public static readonly eMinigameStateId ACTIVE_STATE = new eMinigameStateId( );
   public static readonly eMinigameStateId OUTRO_STATE = new eMinigameStateId( );
}



public class MinigameActiveState : MinigameCommonState {

   public override void AssignContext(Context context) {
      base.AssignContext(context);

      // Active is followed by outro.
      m_MinigameStateId = eMinigameStateId.ACTIVE_STATE;
      StateId = m_MinigameStateId;
      m_NextStateID = eMinigameStateId.OUTRO_STATE;
   }



   public override void OnBegin() {
      base.OnBegin();

      m_MinigameContext.MinigameController.EnableTouches();
      m_MinigameContext.MinigameController.Begin();
      m_MinigameContext.ShowPanels();
   }



   public override void OnEnd() {
      base.OnEnd();

      // The intro also disables touches, so input is live only during this state.
      m_MinigameContext.MinigameController.DisableTouches();
      m_MinigameContext.HidePanels();
   }
}
