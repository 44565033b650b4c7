/*
 * Closing state that plays the outro and sets no next state. OnOutroCompleted marks the state done
 * only once the CodyController queue is empty and Cody is silent, waiting on QueueComplete
 * otherwise.
 */
using UnityEngine;

public class MinigameOutroState : MinigameCommonState {

   protected override void OnDestroy() {
      base.OnDestroy();
      StopAllCoroutines();
   }



   public override void AssignContext(Context context) {
      base.AssignContext(context);

      m_MinigameStateId = eMinigameStateId.OUTRO_STATE;
      StateId = m_MinigameStateId;
   }



   public override void OnBegin() {
      base.OnBegin();

      m_MinigameContext.MinigameController.PlayOutro();
   }



   public override void OnEnd() {

      base.OnEnd();

      // Drops a handler still waiting if the state ends another way; removing an absent handler
      // does nothing.
      SingletonComponent<CodyController>.Instance.QueueComplete -= OnOutroAndVOCompleted;

      m_MinigameContext.OutroCompleted();
   }



   protected virtual void OnOutroCompleted() {

      if ( !SingletonComponent<CodyController>.Instance.IsQueueEmpty
         || SingletonComponent<CodyController>.Instance.IsCodyTalking
         ) {

         SingletonComponent<CodyController>.Instance.QueueComplete += OnOutroAndVOCompleted;
      }

      else {
         OnOutroAndVOCompleted();
      }
   }



   protected virtual void OnOutroAndVOCompleted() {

      // Removed first so a later queue completion cannot run it again.
      SingletonComponent<CodyController>.Instance.QueueComplete -= OnOutroAndVOCompleted;
      m_IsDone = true;
   }
}
