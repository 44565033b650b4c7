/*
 * Drives a minigame through intro, active and outro states and relays pause and touch events to
 * its controller and current state. Init prepares the controller, and StartMinigame stores two
 * callbacks and enters the intro; the intro's OnEnd calls OnIntroCompleted and the outro's OnEnd
 * calls OutroCompleted. Each callback is cleared after use, so it fires at most once per
 * StartMinigame. Registered panels are shown and hidden together by the states.
 */
using System.Collections.Generic;
using UnityEngine;



public class MinigameContext : Context {

   [SerializeField] protected MinigameController m_MinigameController = null;



   private System.Action m_OnIntroCompleted = null;
   private System.Action m_OnFinished = null;

   protected List<UIPanel> m_SlidingPanels = new List<UIPanel>();


   public MinigameController MinigameController { get { return m_MinigameController; } }

   public List<UIPanel> Panels { get { return m_SlidingPanels; } }



   public virtual void HidePanels( bool immediate = false ) {

      if ( immediate) {
         // Zero duration so panels vanish at once, as the intro requests.
         m_SlidingPanels.ForEach(panel => { panel.Hide(0); });
      }

      else {
         m_SlidingPanels.ForEach(panel => { panel.Hide(); });
      }
   }
   


   public virtual void ShowPanels() {

      m_SlidingPanels.ForEach(panel => { panel.Show(); });
   }
   


   public virtual void RegisterUIPanel(UIPanel uiPanel) {

      // Duplicates are ignored, so each panel gets one Show or Hide per call.
      if ( !m_SlidingPanels.Contains(uiPanel) ) {
         m_SlidingPanels.Add( uiPanel );
      }
   }
   


   public virtual void UnregisterUIPanel(UIPanel uiPanel) {

      if ( m_SlidingPanels.Contains(uiPanel) ) {
         m_SlidingPanels.Remove(uiPanel);
      }
   }



   public void Init() {
      m_MinigameController.Initialize();
   }



   public void StartMinigame( System.Action onIntroCompleted, System.Action onFinished ) {

      m_OnIntroCompleted = onIntroCompleted;
      m_OnFinished = onFinished;

      SetCurrentState(eMinigameStateId.INTRO_STATE);
   }



   public void OnIntroCompleted() {

      m_MinigameController.OnIntroCompleted();

      if( m_OnIntroCompleted != null ) {
         m_OnIntroCompleted();
         m_OnIntroCompleted = null;
      }
   }



   public void OutroCompleted() {

      // Looping sounds stop before the controller and caller learn the game ended.
      AudioManager.Instance.StopAllLoopingSFX();

      m_MinigameController.OnMinigameEnded();

      if ( m_OnFinished != null ) {
         m_OnFinished();
         m_OnFinished = null;
      }
   }



   public virtual void Pause() {
      m_MinigameController.Pause();
   }

   public virtual void Resume() {
      m_MinigameController.Resume();
   }


   /// <summary>
   /// Only marks the current state done; nothing happens when there is no state or it is not a
   /// minigame state.
   /// </summary>
   public void ProceedToNextState() {

      MinigameCommonState currentState = (m_CurrentState as MinigameCommonState);

      if ( currentState != null ) {
         currentState.Proceed();
      }
   }



   // TOUCHES

   public virtual void OnTouchBegan(TouchEvent evt) {

      // Input goes to whichever state is current, so each state decides how touches are handled.
      if( m_CurrentState != null ) {
         (m_CurrentState as MinigameCommonState).OnTouchBegan(evt);
      }
   }

   public virtual void OnTouchMoved(TouchEvent evt) {
      if ( m_CurrentState != null ) {
         (m_CurrentState as MinigameCommonState).OnTouchMoved(evt);
      }
   }

   public virtual void OnTouchEnded(TouchEvent evt) {
      if ( m_CurrentState != null ) {
         (m_CurrentState as MinigameCommonState).OnTouchEnded(evt);
      }
   }
}
