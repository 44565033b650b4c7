/*
 * Manages a pool of rescue humans built from one scene template plus clones, places them on free
 * spawn anchors and answers rescue-status queries. Init must run first, because every query and
 * spawn walks m_Humans, which SpawnHumans fills. Spawning takes the first pooled human still in
 * NOT_SPAWNED_STATE, parents it to an anchor and resets its local transform. An anchor may carry a
 * SpawnAnchor script that can block it and records its human; an anchor without one counts as free
 * whenever no HumanContext is under it.
 */
using System.Collections.Generic;
using UnityEngine;



public class HumansController : MonoBehaviour {

   public const string NB_HUMANS_TO_RESCUE = "_NB_HUMANS_TO_RESCUE";

   /// <summary>
   /// Template human; it is also the first pool entry, and every other human is cloned from it.
   /// </summary>
   [SerializeField] protected HumanContext m_BaseHumanContext;

   [ReadOnly]
   [SerializeField] protected List<HumanContext> m_Humans = new List<HumanContext>();

   [SerializeField] protected List<AudioClip> m_HumanSpawnSFXs = new List<AudioClip>();

   [SerializeField] protected List<Transform> m_SpawnAnchors = new List<Transform>();



   public virtual int HumansCount { get { return m_Humans.Count; } }
   public List<HumanContext> Humans { get { return m_Humans; } }

   public virtual List<Transform> SpawnAnchors {
      get { return m_SpawnAnchors; }
   }

   public System.Action OnInitCompleted { get; set; }





   /// <summary>
   /// Order matters: the pool must exist before each human's Init runs, and the callback fires
   /// once, after all of them, then is cleared.
   /// </summary>
   public virtual void Init( System.Action onInitCompleted = null ) {

      OnInitCompleted = onInitCompleted;

      SpawnHumans();

      for ( int i = 0; i < m_Humans.Count; i++ ) {
         m_Humans[i].Init();
      }

      if( OnInitCompleted != null ) {
         OnInitCompleted();
         OnInitCompleted = null;
      }
   }



   public virtual void PlaySpawnSFX() {

      if ( m_HumanSpawnSFXs.Count > 0 ) {
         AudioManager.Instance.PlayRandomSFX(m_HumanSpawnSFXs.ToArray());
      }
   }



   /// <summary>
   /// First unrescued human in pool order, spawned or not; null when all are rescued or the pool is
   /// empty.
   /// </summary>
   public virtual HumanContext GetUnRescuedHuman() {

      foreach( HumanContext human in m_Humans ) {
         if ( !human.IsRescued() ) {
            return human;
         }
      }

      return null;
   }



   /// <summary>
   /// Keeps unrescued humans that have left NOT_SPAWNED_STATE; with mustBeIdle, those in MOVE_STATE
   /// are also left out.
   /// </summary>
   public virtual List<HumanContext> GetAllUnRescuedSpawedHuman( bool mustBeIdle = false ) {

      List<HumanContext> humans = new List<HumanContext>();

      foreach ( HumanContext human in m_Humans ) {

         if ( !human.IsRescued() && human.CurrentState.StateId != eHumanStateId.NOT_SPAWNED_STATE ) {

            if( mustBeIdle && human.CurrentState.StateId != eHumanStateId.MOVE_STATE) {
               humans.Add( human );
            }

            else if( !mustBeIdle ) {
               humans.Add(human);
            }
         }
      }

      return humans;
   }



   /// <summary>
   /// Also true for an empty pool.
   /// </summary>
   public virtual bool AreAllHumanRescued() {

      foreach ( HumanContext human in m_Humans ) {
         if ( !human.IsRescued() ) {
            return false;
         }
      }

      return true;
   }



   public virtual void UpdateSpawnerAnchor() { }




   /// <summary>
   /// Each iteration picks a new random free anchor, and only the last attempt is returned, so the
   /// result can be null even when earlier humans were placed; count 0 returns null.
   /// </summary>
   public virtual HumanContext Spawn( eHumanStateId startingState, int count = 1 ) {

      HumanContext human = null;

      for ( int i = 0; i < count; i++ ) {
         Transform anchor = GetRandomAnchor();

         human = Spawn( anchor, startingState );
      }

      return human;
   }



   /// <summary>
   /// Occupied or unavailable anchors only log a warning; the return value is whatever the last
   /// anchor produced.
   /// </summary>
   public virtual HumanContext SpawnOnAllAnchors( eHumanStateId startingState ) {

      HumanContext human = null;

      for ( int i = 0; i < m_SpawnAnchors.Count; i++ ) {
         human = Spawn( m_SpawnAnchors[i], startingState );
      }

      return human;
   }



   /// <summary>
   /// Needs a non-null anchor with no HumanContext beneath it; a null anchor returns null without a
   /// warning.
   /// </summary>
   public virtual HumanContext Spawn( Transform anchor, eHumanStateId startingState ) {

      SpawnAnchor anchorScript = anchor != null ? anchor.GetComponent<SpawnAnchor>() : null;

      if ( anchor != null && anchor.GetComponentInChildren<HumanContext>() == null ) {

         // Pas de script => Je spawn ou le anchor est libre
         if ( anchorScript == null || anchorScript.IsAvailable ) {

            HumanContext human = GetNextAvailableHuman();

            // With the pool exhausted the anchor is still valid, so null is returned here without
            // a warning.
            if ( human != null ) {

               human.transform.parent = anchor;
               human.transform.localPosition = Vector3.zero;
               human.transform.localEulerAngles = Vector3.zero;
               human.transform.localScale = Vector3.one;

               human.OnSpawned(startingState);

               // Recording the human lets the anchor, and subclasses that block rows, find who
               // sits there.
               if( anchorScript != null) {
                  anchorScript.AssignedHumanContext = human;
               }
            }

            return human;
         }
      }

      if( anchor != null ) {
         Debug.LogWarning("Is not valide " + anchor.name);
      }

      return null;
   }



   /// <summary>
   /// Hit test: the first human in pool order that needs help and whose collider contains the
   /// position's x and y.
   /// </summary>
   public virtual HumanContext IsOverHuman( Vector3 position ) {
      foreach ( HumanContext human in m_Humans ) {

         if ( human.NeedsHelp() && human.Collider.IsInBounds(position) ) {
            return human;
         }
      }

      return null;
   }



   /// <summary>
   /// Stricter than Spawn: a scripted anchor must also have no assigned human. Returns null when
   /// nothing is free, which Spawn then rejects.
   /// </summary>
   protected virtual Transform GetRandomAnchor() {

      List<Transform> freeSpawns = new List<Transform>();

      for ( int i = 0; i < m_SpawnAnchors.Count; i++ ) {

         SpawnAnchor anchorScript = m_SpawnAnchors[i].GetComponent<SpawnAnchor>();

         // Je spawn si il n'y a pas de script
         // Si le anchor est disponible 
         if ( anchorScript == null || ( anchorScript.IsAvailable && anchorScript.AssignedHumanContext == null ) ) {

            if ( m_SpawnAnchors[i].GetComponentInChildren<HumanContext>() == null ) {
               freeSpawns.Add( m_SpawnAnchors[i] );
            }
         }
      }

      if( freeSpawns.Count > 0) {
         Transform anchor = freeSpawns[Random.Range(0, freeSpawns.Count)];
         return anchor;
      }
      
      return null;
   }



   protected virtual HumanContext GetNextAvailableHuman() {

      foreach ( HumanContext human in m_Humans ) {
         if ( human.CurrentState.StateId == eHumanStateId.NOT_SPAWNED_STATE ) {
            return human;
         }
      }

      return null;
   }



   protected virtual void SpawnHumans() {

      // Per-mission count key; when the configuration lacks it, one human per anchor is created.
      string configKey = MissionManager.Instance.CurrentMissionInfo + NB_HUMANS_TO_RESCUE;
      int humanCount = ConfigurationManager.Instance.GetIntValue( configKey, m_SpawnAnchors.Count );

      // The template is the first human, so the loop starts at 1: a count of 4 gives the template
      // plus 3 clones, and a count of 0 or 1 gives only the template.
      m_Humans.Add(m_BaseHumanContext);

      m_BaseHumanContext.PreInit();

      for ( int i = 1; i < humanCount; i++ ) {

         // PreInit has already run on the base, so each clone copies it in its pre-initialised
         // state.
         HumanContext newHuman = Instantiate( m_BaseHumanContext );
         // Clones stay under this controller until Spawn reparents them to an anchor.
         newHuman.transform.parent = transform;

         m_Humans.Add(newHuman);
      }
   }

   protected virtual int GetNbRescuedHuman() {
      int count = 0;

      foreach ( HumanContext human in m_Humans ) {
         if ( human.IsRescued() ) {
            count++;
         }
      }

      return count;
   }
}
