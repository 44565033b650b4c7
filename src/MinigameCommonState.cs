/*
 * Base for minigame states: caches the context as a MinigameContext, offers empty touch hooks and
 * lets the context finish the state through Proceed.
 */
using UnityEngine;


public class MinigameCommonState : State {


   [ReadOnly]
   [TypeSafeEnum( typeof( eMinigameStateId ) )]
   [SerializeField] protected string m_MinigameStateId = null;


   // References
   protected MinigameContext m_MinigameContext = null;



   protected virtual void Awake() { }

   public override void AssignContext(Context context) {
      base.AssignContext(context);

      // Subclasses use m_MinigameContext in OnBegin, so they need a MinigameContext here.
      if( context is MinigameContext) {
         m_MinigameContext = m_CurrentContext as MinigameContext;
      }
   }

   public virtual void OnTouchBegan(TouchEvent evt) { }

   public virtual void OnTouchMoved(TouchEvent evt) { }

   public virtual void OnTouchEnded(TouchEvent evt) { }

   public virtual void Proceed() {
      m_IsDone = true;
   }
}
