/*
 * Ladder variant whose anchors form rows, so a whole row can be blocked and its waiting human
 * moved elsewhere; each spawn opens the anchor's Window child and plays a line chosen by rescue
 * progress.
 */
using UnityEngine;



public class LadderHumansController : HumansController {


   /// <summary>
   /// Anchor count per row; m_SpawnAnchors must list the rows back to back in this order.
   /// </summary>
   [SerializeField] protected int[] m_NbSpawnPointByRow = new int[] { 3, 3, 3, 3};



   public override HumanContext Spawn( Transform anchor, eHumanStateId startingState ) {

      if( anchor == null ) {
         return null;
      }

      // Opened before the base checks, so the window stays open even when no human is placed.
      anchor.Find("Window").gameObject.SetActive(true);

      HumanContext human = base.Spawn( anchor, startingState );

      PlaySpawnSFX( human );

      return human;
   }



   public virtual void SetRowInvalide( int row ) {

      int firstValue = 0; 

      // Row start is the sum of earlier rows: with 3,3,3,3 and row 2, firstValue is 6 and anchors
      // 6 to 8 are blocked.
      for( int i =0; i<row; i++) {
         firstValue += m_NbSpawnPointByRow[i];
      }

      for( int i = firstValue; i< firstValue + m_NbSpawnPointByRow[row]; i++) {

         SpawnAnchor anchorScript = m_SpawnAnchors[i].GetComponent<SpawnAnchor>();

         if (anchorScript != null ) {

            anchorScript.InitBlockedAnchor();

            // A human still waiting is hidden, and once hiding finishes Respawn places a
            // replacement on another free anchor.
            if( anchorScript.AssignedHumanContext != null && anchorScript.AssignedHumanContext.CurrentState.StateId == eHumanStateId.NEED_HELP_STATE) {

               anchorScript.AssignedHumanContext.SetCurrentState( eHumanStateId.HIDDEN_STATE );
               anchorScript.AssignedHumanContext.m_OnHideDoneDelegate += Respawn;
            }

            anchorScript.StartBlockedEvent();
            anchorScript.AssignedHumanContext = null;
         }
      }
   }



   public virtual void Respawn() {
      // Reassigning first lets GetRandomAnchor see which anchors still hold a waiting human.
      UpdateSpawnerAnchor();

      Spawn(eHumanStateId.NEED_HELP_STATE);
   }



   public override void UpdateSpawnerAnchor() {

      base.UpdateSpawnerAnchor();

      foreach( Transform anchor in m_SpawnAnchors) {

         SpawnAnchor anchorScript = anchor.GetComponent<SpawnAnchor>();

         // Scanning stops at the first anchor without a SpawnAnchor, so later anchors keep their
         // old assignment.
         if ( anchorScript == null ) {
            break;
         }

         HumanContext human = anchor.GetComponentInChildren<HumanContext>();

         if ( human != null && human.CurrentState.StateId == eHumanStateId.NEED_HELP_STATE) {
            anchorScript.AssignedHumanContext = human;
         }

         else {
            anchorScript.AssignedHumanContext = null;
         }
      }
   }



   protected virtual void PlaySpawnSFX(HumanContext human) {
      if (human != null ) {
         // Cough once anyone is rescued, a call for help before that.
         if( GetNbRescuedHuman( ) > 0 ) {
            human.PlayCoughSFX();
         } else {
            human.PlayHelpVO();
         }
      }
   }
}
