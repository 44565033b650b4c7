/*
 * Moves a boulder across a tile grid along a queue of destination tiles that the player builds,
 * and shows a particle trail and directional hints along that path. AddDestinationTile grows the
 * queue according to adjacency rules. When no destination is in progress, Update dequeues the next
 * tile and either switches the state machine inherited from Context into the move state or passes
 * the tile to the intro state. The state classes then read and clear DestinationTile and
 * CurrentTile. A looping coroutine, started by OnIntroCompleted or Resume, waits for a path, takes
 * a snapshot of it, glides the trail object over those tiles and then drops the snapshot. Pause
 * stops that loop.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using TelraTia.Extensions;

namespace DigMinigame {

  public class BoulderDigContext : Context, IMinigameObject
  {
    #region Constants

    /// <summary>
    /// Limit on pending tiles for additions that are not forced; a forced addition ignores it.
    /// </summary>
    private const int MAX_DESTINATION_TILES = 80;

    private const float HIDDEN_DEPTH = 1500.0f;

    /// <summary>
    /// Z offset added to every trail position so the trail is drawn at this depth relative to the
    /// tiles.
    /// </summary>
    private const float VISIBLE_DEPTH = -500f;

    #endregion

    #region Classes

    /// <summary>
    /// Signature of the callback the states invoke with the tile the boulder has just arrived on.
    /// </summary>
    public delegate void OnReachedTileDelegate(Tile currentTile);

    #endregion

    #region Public Properties

    public Tile CurrentTile
    {
      get
      {
        return m_CurrentTile;
      }
      set
      {
        m_CurrentTile = value;
      }
    }

    public Tile DestinationTile
    {
      get
      { 
        return m_DestinationTile; 
      }
      set 
      { 
        m_DestinationTile = value;
      }
    }

    public Queue<Tile> DestinationTiles
    {
      get
      {
        return m_DestionationTiles;
      }
    }

    public OnReachedTileDelegate OnReachedTile
    {
      get;
      set;
    }

    /// <summary>
    /// Added to a tile's position to get the iTween target when the states move the boulder onto
    /// that tile.
    /// </summary>
    public Vector3 ZOffset
    {
      get;
      set;
    }

    /// <summary>
    /// Returns the first Animation found under the front object if it is active, otherwise under
    /// the back object, with inactive children included; indexing [0] requires at least one such
    /// component to exist.
    /// </summary>
    public Animation ActiveAnimation
    {
      get
      {
        return m_FrontAnimation.activeSelf ? m_FrontAnimation.GetComponentsInChildren<Animation>(true)[0] : m_BackAnimation.GetComponentsInChildren<Animation>(true)[0];
      }
    }

    public float MoveSpeed
    {
      get
      {
        return m_MoveSpeed;
      }
    }

    #endregion

    #region Fields

    [SpaceAttribute(5.0f)]
    [SerializeField]
    protected float m_MoveSpeed = 30.0f;

    /// <summary>
    /// How much the trail interpolation ratio grows per second; at 5.0 each hop between two tiles
    /// takes about 0.2 s.
    /// </summary>
    [SerializeField]
    protected float m_TrailSpeed = 5.0f;

    [SerializeField]
    protected GameObject m_FrontAnimation;

    [SerializeField]
    protected GameObject m_BackAnimation;

    [HeaderAttribute("Path display")]
    [SerializeField]
    protected GameObject m_TrailObject; 
    
    [SerializeField]
    protected ParticleSystem m_TrailObjectParticleSystem;
    /// <summary>
    /// Cached in Awake; ShowTrailObject, HideTrailObject and Resume turn emission on and off
    /// through this module.
    /// </summary>
    protected ParticleSystem.EmissionModule m_TrailObjectEmission;

    [HeaderAttribute("Hints")]
    [SerializeField]
    protected DictionaryOfDirectionalHints m_Hints = new DictionaryOfDirectionalHints();

    [SerializeField]
    protected GameObject m_BaseHintObject;
    /// <summary>
    /// Together with m_LastHintPlayed, keeps ShowHint from picking the same direction twice in a
    /// row when another one is available.
    /// </summary>
    protected bool m_HintPlayed = false;
    protected eOrientation m_LastHintPlayed;

    [HeaderAttribute("Debug")]
    [ReadOnlyAttribute]
    [SerializeField]
    protected Tile m_CurrentTile = null;

    /// <summary>
    /// Set by SetStartingTile and restored by OnEndTileReached so the boulder faces its start
    /// direction again at the end.
    /// </summary>
    protected eOrientation m_StartingOrientation = eOrientation.NONE;

    [ReadOnlyAttribute]
    [SerializeField]
    protected Queue<Tile> m_DestionationTiles = new Queue<Tile>();

    /// <summary>
    /// Tile the boulder is heading to right now. Update fills it only while it is null, and the
    /// states set it back to null on arrival or dequeue the next tile.
    /// </summary>
    protected Tile m_DestinationTile = null;

    /// <summary>
    /// Tail of the path, used as the adjacency reference for extending the queue; neither reset
    /// method clears it.
    /// </summary>
    protected Tile m_LastAddedTile = null;

    protected bool m_IsPaused = false;

    /// <summary>
    /// Snapshot of the path walked by the trail object; EnqueueTile appends to it and
    /// HideTrailObject and Pause replace it with an empty list.
    /// </summary>
    private List<Tile> m_TrailTiles = new List<Tile>();

    protected TelraTia.Extensions.StoppableCoroutine m_TrailCoroutine;

    #endregion

    #region Messages

    protected override void Awake()
    {
      base.Awake();

      m_TrailObjectEmission = m_TrailObjectParticleSystem.emission;
    }

    protected override void Update()
    {
      // Until the state machine has a state, neither the base update nor the queue handling runs.
      if (m_CurrentState == null)
      {
        return;
      }

      base.Update();

      // Pulls a new tile only when nothing is in progress; once moving, the move state dequeues
      // further tiles itself on arrival.
      if (m_DestionationTiles.Count > 0 && m_DestinationTile == null)
      {
        m_DestinationTile = m_DestionationTiles.Dequeue();
        // The dequeued tile is no longer pending, so it is told it left the path before the
        // boulder heads to it.
        m_DestinationTile.OnTileRemovedFromPath();

        if (m_CurrentState.StateId != eBoulderDigStateId.INTRO_STATE)
        {
          // Outside the intro, any other state is ended and replaced by the move state, which
          // picks DestinationTile up in its UpdateState; if already moving, nothing is switched.
          if (m_DestinationTile != null && m_CurrentState.StateId != eBoulderDigStateId.MOVE_STATE)
          {
            CurrentState.IsDone = true;
            SetCurrentState(eBoulderDigStateId.MOVE_STATE);
          }
        }
        else
        {
          ((BoulderDigIntroState)m_CurrentState).InitiateMoving();
        }
      }
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();

      // The engine loop is stopped only while the audio manager instance still exists.
      if (!AudioManager.IsInstanceNull)
      {
        AudioManager.Instance.StopLoopingSFX("TRBGRH_BD_Engine_LOOP");
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Sets the starting tile for the boulder.
    /// </summary>
    /// <param name="tile">The starting tile.</param>
    /// <param name="startingOrientation">The starting orientation of the boulder.</param>
    public void SetStartingTile(Tile tile, eOrientation startingOrientation)
    {
      m_CurrentTile = tile;

      m_StartingOrientation = startingOrientation;

      ActivateAnimationObject(startingOrientation);
    }

    /// <summary>
    /// Adds a destination tile to the destination tiles queue.
    /// </summary>
    /// <param name="tile">The tile to add to the boulder's path</param>
    /// <param name="force">If true, the tile is added whatever conditions are.</param>
    /// <returns>True is the tile addition is a success, false otherwise.</returns>
    public bool AddDestinationTile(Tile tile, bool force = false)
    {
      // A null tile is rejected. A forced tile is queued with no cap, adjacency or duplicate check
      // and is not added to the trail snapshot.
      if (tile != null)
      {
        if (force)
        {
          m_DestionationTiles.Enqueue(tile);
          
          tile.OnTileAddedToPath();
          
          m_LastAddedTile = tile;

          return true;
        }

        if (m_DestionationTiles.Count >= MAX_DESTINATION_TILES)
        {
          return false;
        }

        // The same tile as the last one added, or one already queued, is refused. Otherwise the
        // path is extended when the tile touches its tail, or re-rooted from the boulder's
        // position.
        if (tile != m_LastAddedTile && !m_DestionationTiles.Contains(tile))
        {      
          if (tile.IsNeighbourOf(m_LastAddedTile))
          {
            EnqueueTile(tile);

            tile.OnTileAddedToPath();
            
            m_LastAddedTile = tile;

            return true;
          }
          else if (m_CurrentState.StateId == eBoulderDigStateId.MOVE_STATE)
          {
            if (tile != m_DestinationTile)
            {
              if (tile.IsNeighbourOf(m_DestinationTile))
              {
                ResetPathExceptDestinationPath();

                EnqueueTile(tile);

                tile.OnTileAddedToPath();

                m_LastAddedTile = tile;

                return true;
              }
              else
              {
                // IsNeighbourOfNeighbourOf returns the in-between tile when the two are two steps
                // apart; both tiles are queued so every hop stays between neighbours.
                Tile neighbourTile = m_DestinationTile.IsNeighbourOfNeighbourOf(tile);

                if (neighbourTile != null)
                {
                  ResetPathExceptDestinationPath();

                  EnqueueTile(neighbourTile);

                  neighbourTile.OnTileAddedToPath();

                  EnqueueTile(tile);

                  tile.OnTileAddedToPath();

                  m_LastAddedTile = tile;

                  return true;
                }
              }
            }
          }
          else if (m_CurrentState.StateId == eBoulderDigStateId.IDLE_STATE)
          {
            if (tile != m_CurrentTile)
            {
              if (tile.IsNeighbourOf(m_CurrentTile))
              {
                ResetPath();

                EnqueueTile(tile);

                tile.OnTileAddedToPath();

                m_LastAddedTile = tile;

                return true;
              }
              else
              {
                Tile neighbourTile = m_CurrentTile.IsNeighbourOfNeighbourOf(tile);

                if (neighbourTile != null)
                {
                  ResetPath();

                  EnqueueTile(neighbourTile);

                  neighbourTile.OnTileAddedToPath();

                  EnqueueTile(tile);

                  tile.OnTileAddedToPath();

                  m_LastAddedTile = tile;

                  return true;
                }
              }
            }
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Removes all pending destination tiles from the boulder's path.
    /// </summary>
    public void ResetPath()
    {
      // Every pending tile is notified before the queue is emptied; m_DestinationTile,
      // m_LastAddedTile and the trail snapshot are left as they are.
      foreach (Tile tile in m_DestionationTiles)
      {
        tile.OnTileRemovedFromPath();
      }

      m_DestionationTiles.Clear();
    }

    /// <summary>
    /// Removes all pending destination tiles from the boulder's path but the one the boulder is already going into.
    /// </summary>
    public void ResetPathExceptDestinationPath()
    {
      // The tile in progress is not notified because it already left the path when it was
      // dequeued.
      foreach (Tile tile in m_DestionationTiles)
      {
        if (tile != m_DestinationTile)
        {
          tile.OnTileRemovedFromPath();
        }
      }

      m_DestionationTiles.Clear();

      // The tile in progress goes back in as the head of the queue, so newly added tiles follow
      // it.
      m_DestionationTiles.Enqueue(m_DestinationTile);
    }

    /// <summary>
    /// Registers with the minigame controller while enabled; OnDisable undoes this.
    /// </summary>
    public virtual void OnEnable()
    {
      RegisterToController();
    }

    public virtual void OnDisable()
    {
      UnregisterFromController();
    }

    /// <summary>
    /// Makes proper animation object visible, depending on the given orientation.
    /// </summary>
    /// <param name="orientation">The orientation.</param>
    public virtual GameObject ActivateAnimationObject(eOrientation orientation)
    {
      GameObject animationObject = null;

      // NORTH and WEST use the back object and SOUTH and EAST the front object. A scale of -1 on x
      // mirrors the sprite, so NORTH is a mirrored WEST and SOUTH a mirrored EAST. Any other value
      // changes nothing and returns null.
      switch (orientation)
      {
        case eOrientation.NORTH:

          m_FrontAnimation.SetActive(false);
          m_BackAnimation.SetActive(true);
          m_BackAnimation.transform.localScale = new Vector3(-1f, 1, 1);
          animationObject = m_BackAnimation;

          break;

        case eOrientation.WEST:

          m_FrontAnimation.SetActive(false);
          m_BackAnimation.SetActive(true);
          m_BackAnimation.transform.localScale = Vector3.one;
          animationObject = m_BackAnimation;

          break;

        case eOrientation.SOUTH:

          m_BackAnimation.SetActive(false);
          m_FrontAnimation.SetActive(true);
          m_FrontAnimation.transform.localScale = new Vector3(-1, 1, 1);
          animationObject = m_FrontAnimation;

          break;
          
        case eOrientation.EAST:

          m_BackAnimation.SetActive(false);
          m_FrontAnimation.SetActive(true);
          m_FrontAnimation.transform.localScale = Vector3.one;
          animationObject = m_FrontAnimation;

          break;
      }

      return animationObject;
    }

    /// <summary>
    /// Called when intro motion is over, to start moving the trail object.
    /// </summary>
    public virtual void OnIntroCompleted()
    {
      // Ends the intro state and starts the endless trail loop; its handle is kept in
      // m_TrailCoroutine.
      m_CurrentState.IsDone = true;

      m_TrailCoroutine = this.StartStoppableCoroutine(MoveTrailObject(), true);
    }

    /// <summary>
    /// Called when the end tile was reached by the boulder, to reinit move parameters used.
    /// </summary>
    public virtual void OnEndTileReached()
    {
      // Restores the start facing, clears the pending queue with notifications, and stops all
      // hints.
      ActivateAnimationObject(m_StartingOrientation);

      foreach (Tile tile in m_DestionationTiles)
      {
        tile.OnTileRemovedFromPath();
      }

      m_DestionationTiles.Clear();

      HideHint();
    }

    /// <summary>
    /// Displays a random hint for the boulder from current position, pointing to an available tile.
    /// </summary>
    public void ShowHint()
    {
      if (m_CurrentTile == null)
      {
        return;
      }

      // A direction counts only when its first neighbour exists and is targettable.
      List<eOrientation> availableDirections = new List<eOrientation>();

      // Get all available hints
      foreach (KeyValuePair<eOrientation, List<Tile>> keyValuePair in m_CurrentTile.NeighbouringTiles)
      {
        if (keyValuePair.Value != null && keyValuePair.Value.Count > 0 && keyValuePair.Value[0] != null && keyValuePair.Value[0].IsTargettable)
        {
          availableDirections.Add(keyValuePair.Key);
        }
      }

      HideHint();

      // The previous direction is dropped only when another one remains. For example, with [NORTH,
      // EAST] available after a NORTH hint, only EAST is left; with [NORTH] alone, NORTH plays
      // again.
      if (availableDirections.Count > 1 && m_HintPlayed)
      {
        availableDirections.Remove(m_LastHintPlayed);
      }

      // Start a random hint amongst available ones
      if (availableDirections.Count > 0)
      {
        int rand = UnityEngine.Random.Range(0, availableDirections.Count);

        m_LastHintPlayed = availableDirections[rand];

        // Chaining ShowHint as the end callback keeps hints cycling one after another until
        // HideHint detaches it.
        m_Hints[availableDirections[rand]].OnHintEnd = ShowHint;
        m_Hints[availableDirections[rand]].StartHint();
        
        m_HintPlayed = true;
      }
    }

    /// <summary>
    /// Hides all hints related to the boulder.
    /// </summary>
    public void HideHint()
    {
      foreach (BaseHint hint in m_Hints.Values)
      {
        // The callback is cleared before StopHint, so stopping a hint cannot come back into
        // ShowHint through it.
        hint.OnHintEnd = null;
        hint.StopHint();
      }

      HideTrailObject();
    }

    /// <summary>
    /// Called when the Grid (height map) depth change is wanted.
    /// </summary>
    /// <param name="destinationTile">Tile whose depth change is wanted.</param>
    /// <param name="orientation">Orientation of the boulder.</param>
    public virtual void OnGridChangeWanted(Tile destinationTile, eOrientation orientation)
    {
      (MinigameController.Instance as DigMinigameController).GridController.UpdateDepth(destinationTile, orientation);
    }

    /// <summary>
    /// Plays the engine sound, which is a looping sound.
    /// </summary>
    public virtual void PlayEngineSFX()
    {
      // The loop key here is the one StopEngineSFX and OnDestroy use to stop the sound.
      AudioManager.Instance.PlayLoopingSFX("TRBGRH_BD_Engine_LOOP", "TRBGRH_BD_Engine_START", "TRBGRH_BD_Engine_LOOP", "TRBGRH_BD_Engine_END", 0.75f, false);
    }

    public virtual void StopEngineSFX()
    {
      AudioManager.Instance.StopLoopingSFX("TRBGRH_BD_Engine_LOOP");
    }

    /// <summary>
    /// Adds the tile to the queue and also to the trail snapshot, so a trail that is already
    /// walking extends to the new tile.
    /// </summary>
    private void EnqueueTile(Tile tile)
    {
      m_DestionationTiles.Enqueue(tile);

      tile.OnTileAddedToPath();

      m_TrailTiles.Add(tile);
    }

    private IEnumerator MoveTrailObject()
    {
      // Runs waiting, showing, walking and hiding in that order, forever. Pause ends it with
      // StopAllCoroutines, which also stops the child coroutines.
      while(true)
      {
        yield return StartCoroutine(WaitForAvailablePath());

        yield return StartCoroutine(ShowTrailObject());

        yield return StartCoroutine(MoveTrailOnPath());

        yield return StartCoroutine(HideTrailObject());
      }
    }

    private IEnumerator WaitForAvailablePath()
    {
      // Checks once per frame until the trail snapshot or the pending queue holds a tile.
      while (m_TrailTiles.Count == 0 && m_DestionationTiles.Count == 0)
      {
        yield return null;
      }
    }

    private IEnumerator MoveTrailOnPath()
    {
      int destinationTileIndex = 0;

      m_TrailObject.SetActive(true);

      // The count is read again after every hop, so tiles that EnqueueTile adds during the walk
      // are followed as well.
      while (destinationTileIndex < m_TrailTiles.Count)
      {
        yield return StartCoroutine(MoveToNextPoint(destinationTileIndex));
        destinationTileIndex++;
      }
    }

    private IEnumerator MoveToNextPoint(int index)
    {
      Vector3 initialPosition = m_TrailObject.transform.position;
      // The target is the tile's DestinationGameObject, pushed to VISIBLE_DEPTH; each hop starts
      // from wherever the trail object currently is.
      Vector3 destination = m_TrailTiles[index].DestinationGameObject.transform.position + new Vector3(0, 0, VISIBLE_DEPTH);
      float currentRatio = 0.0f;

      while (currentRatio < 1.0f)
      {
        // At m_TrailSpeed 5 and 60 fps the ratio grows by about 0.083 per frame and passes 1 after
        // 12 frames. Vector3.Lerp clamps the ratio, so the last frame lands exactly on the target.
        currentRatio += Time.deltaTime * m_TrailSpeed;

        m_TrailObject.transform.position = Vector3.Lerp(initialPosition, destination, currentRatio);
        yield return null;
      }
    }

    private IEnumerator HideTrailObject()
    {
      m_TrailObjectEmission.enabled = false;

      // Dropping the snapshot makes the next pass take a fresh copy of the queue in
      // ShowTrailObject.
      m_TrailTiles = new List<Tile>(); // Path can have changed, so the old one is useless

      yield return null;
    }

    private IEnumerator ShowTrailObject()
    {
      // A copy of the queue is taken only when EnqueueTile has not already filled the snapshot.
      if (m_TrailTiles.Count == 0)
      {
        m_TrailTiles = m_DestionationTiles.ToList();
      }

      if (m_TrailTiles.Count != 0)
      {
        m_TrailObject.transform.position = m_TrailTiles[0].transform.position + new Vector3(0, 0, VISIBLE_DEPTH);
        // The object is placed at the first tile one frame before emission is enabled, so
        // particles start from the path start.
        yield return null;

        m_TrailObjectEmission.enabled = true;
      }
    }

    #endregion

    #region IMinigameObject implementation

    public void Initialize()
    {

    }

    public void Begin()
    {

    }

    public void Pause()
    {
      m_IsPaused = true;

      // Stops the trail loop and all its child coroutines; m_TrailCoroutine is not touched here.
      StopAllCoroutines();

      // MoveTrailOnPath activates the object again on the next walk.
      m_TrailObject.SetActive(false);
      m_TrailTiles = new List<Tile>(); // Path can have changed, so the old one is useless
    }

    public void Resume()
    {
      m_IsPaused = false;

      // Emission stays off because the restarted loop begins with waiting, and ShowTrailObject
      // turns it back on.
      m_TrailObjectEmission.enabled = false;
      m_TrailCoroutine = this.StartStoppableCoroutine(MoveTrailObject(), true);
    }

    public void End()
    {

    }

    public void RegisterToController()
    {
      MinigameController.Instance.Register(this);
    }

    public void UnregisterFromController()
    {
      MinigameController.Instance.Unregister(this);
    }

    #endregion
  }
}
