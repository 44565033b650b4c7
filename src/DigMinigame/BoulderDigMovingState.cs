/*
 * Moves the boulder tile by tile with iTween. Each frame, UpdateState starts a move when a
 * destination exists and none is in progress. InitiateMoving faces the destination, plays the
 * moving and splash animations, requests a grid depth update and tweens linearly at MoveSpeed,
 * with OnTileReached as the completion message. On arrival, UpdateTiles makes the tile current,
 * fires OnReachedTile, and either ends at a tile of type EN by switching to END_STATE or dequeues
 * the next tile and keeps going. When the queue runs dry, OnTileReached finishes the state and it
 * returns to idle.
 */
using UnityEngine;
using System.Collections;

namespace DigMinigame {

  public class BoulderDigMovingState : BoulderDigBaseState
  {
    #region Constants

    /// <summary>
    /// Vector2.Distance compares x and y only, so the z part of ZOffset in the tween target does
    /// not affect the arrival check.
    /// </summary>
    private const float DISTANCE_EPSILON = 0.05f;

    private const string MOVING_ANIMATION_NAME = "Moving";

    #endregion

    #region Fields

    protected eOrientation m_Orientation = eOrientation.NONE;

    /// <summary>
    /// Prevents restarting the tween every frame. It is set only by SetAnimation when the
    /// destination is adjacent, and cleared on arrival at a tile that is not the end.
    /// </summary>
    protected bool m_IsAlreadyMoving = false;

    #endregion

    #region Constructor

    public BoulderDigMovingState() : base()
    {
      m_BoulderDigStateId = eBoulderDigStateId.MOVE_STATE;
    }

    #endregion

    #region Methods

    public override void OnBegin()
    {
      base.OnBegin();

      // Set on every entry because UpdateTiles overwrites m_NextStateID with END_STATE at the end
      // tile.
      NextStateID = eBoulderDigStateId.IDLE_STATE;
    }

    public override void UpdateState()
    {
      if (m_Context.DestinationTile != null && !m_IsAlreadyMoving)
      {
        InitiateMoving();
      }

      base.UpdateState();
    }

    protected void SetAnimation()
    {
      // For a non-adjacent destination, the orientation, the animations and m_IsAlreadyMoving all
      // stay unchanged.
      if (m_Context.DestinationTile.IsNeighbourOf(m_Context.CurrentTile))
      {
        m_Orientation = m_Context.CurrentTile.GetNeighbour(m_Context.DestinationTile);

        GameObject animationGameObject = m_Context.ActivateAnimationObject(m_Orientation);
        animationGameObject.GetComponent<Animation>().Play(MOVING_ANIMATION_NAME);

        PlaySplashingAnim(animationGameObject);

        m_IsAlreadyMoving = true;
      }
    }

    protected virtual void PlaySplashingAnim(GameObject animationObject)
    {
      // Takes the first splash controller under the object, inactive ones included; indexing [0]
      // requires at least one to exist.
      BoulderSplashAnimationController controller = animationObject.GetComponentsInChildren<BoulderSplashAnimationController>(true)[0];
      bool isDiscovering = m_Context.DestinationTile.IsRevealed;

      if (controller != null)
      {
        // A tile already revealed gets the discovered splash; an unrevealed one gets the digging
        // splash.
        if (isDiscovering)
        {
          controller.PlayDiscoveredSplash();
        }
        else
        {
          controller.PlayDiggingSplash();
        }
      }
    }

    protected virtual void UpdateTiles()
    {
      if (m_Context.DestinationTile == null)
      {
        return;
      }

      if (Vector2.Distance(transform.position, m_Context.DestinationTile.transform.position) < DISTANCE_EPSILON)
      {
        m_Context.DestinationTile.IsRevealed = true;
        m_Context.CurrentTile = m_Context.DestinationTile;
        m_Context.CurrentTile.IsRevealed = true;

        if (m_Context.OnReachedTile != null)
        {
          m_Context.OnReachedTile(m_Context.CurrentTile);
        }

        // If current tile is the End one, boulder is done moving
        if (m_Context.CurrentTile.Type == Tile.eTileType.EN)
        {
          m_Context.OnEndTileReached();
          m_NextStateID = eBoulderDigStateId.END_STATE;
          IsDone = true;
        }
        else
        {
          m_IsAlreadyMoving = false;

          // Else we need to get the next tile out of the queue
          m_Context.DestinationTile = m_Context.DestinationTiles.Count > 0 ? m_Context.DestinationTiles.Dequeue() : null;

          if (m_Context.DestinationTile != null)
          {
            m_Context.DestinationTile.OnTileRemovedFromPath();
            InitiateMoving();
          }
        }
      }
    }

    protected virtual void InitiateMoving()
    {
      SetAnimation();

      m_Context.OnGridChangeWanted(m_Context.DestinationTile, m_Orientation);

      Hashtable parameters = new Hashtable();
      parameters.Add("position", m_Context.DestinationTile.transform.position + m_Context.ZOffset); // any target
      parameters.Add("speed", m_Context.MoveSpeed); // the speed of the animation
      parameters.Add("easetype", iTween.EaseType.linear);

      // iTween sends the OnTileReached message to this state's own GameObject once the tween
      // completes.
      parameters.Add("oncompletetarget", gameObject);
      parameters.Add("oncomplete", "OnTileReached");

      iTween.MoveTo(m_Context.gameObject, parameters);
    }

    protected virtual void OnTileReached()
    {
      UpdateTiles();

      // For example, after the last queued tile the destination is null, so the state finishes
      // with next state IDLE; at the end tile, UpdateTiles has already set END_STATE and IsDone.
      if (m_Context.DestinationTile == null)
      {
        IsDone = true;
      }
    }

    #endregion
  }
}
