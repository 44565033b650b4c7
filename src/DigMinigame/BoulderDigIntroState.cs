/*
 * First boulder state: on entry it plays the idle animation, hides hints and starts the engine
 * loop. When the context's Update dequeues the first destination, InitiateMoving turns toward it
 * if adjacent, asks the grid to update its depth, and places the boulder on the tile at once.
 * SetFirstTileAsRevealed then makes that tile current and revealed, fires OnReachedTile, and
 * clears DestinationTile so the context can dequeue the next tile. The next state is idle.
 */
using UnityEngine;
using System.Collections;

namespace DigMinigame {

  public class BoulderDigIntroState : BoulderDigBaseState
  {
    #region Constants

    private const string IDLE_ANIM_NAME = "Idle";

    #endregion

    #region Fields

    protected eOrientation m_Orientation = eOrientation.NONE;

    #endregion

    #region Constructor

    public BoulderDigIntroState() : base()
    {
      m_BoulderDigStateId = eBoulderDigStateId.INTRO_STATE;
      m_NextStateID = eBoulderDigStateId.IDLE_STATE;
    }

    #endregion

    #region Methods

    public override void OnBegin()
    {
      base.OnBegin();

      m_Context.ActiveAnimation.Play(IDLE_ANIM_NAME);

      m_Context.HideHint();

      m_Context.PlayEngineSFX();
    }

    public virtual void InitiateMoving()
    {
      // If the first tile is not adjacent, m_Orientation keeps its previous value, which is NONE
      // on the first call.
      if (m_Context.DestinationTile.IsNeighbourOf(m_Context.CurrentTile))
      {
        m_Orientation = m_Context.CurrentTile.GetNeighbour(m_Context.DestinationTile);
      }

      m_Context.OnGridChangeWanted(m_Context.DestinationTile, m_Orientation);

      MoveBoulderOnFirstTile();
      SetFirstTileAsRevealed();
    }

    protected virtual void MoveBoulderOnFirstTile()
    {
      Hashtable parameters = new Hashtable();
      parameters.Add("position", m_Context.DestinationTile.transform.position + m_Context.ZOffset); // any target
      // A time of zero makes iTween place the boulder on the tile at once instead of animating.
      parameters.Add("time", 0.0f);

      iTween.MoveTo(m_Context.gameObject, parameters);
    }

    protected virtual void SetFirstTileAsRevealed()
    {
      m_Context.DestinationTile.IsRevealed = true;
      m_Context.CurrentTile = m_Context.DestinationTile;
      m_Context.CurrentTile.IsRevealed = true;

      if (m_Context.OnReachedTile != null)
      {
        m_Context.OnReachedTile(m_Context.CurrentTile);
      }

      // Clearing the destination lets the context's Update dequeue the next pending tile.
      m_Context.DestinationTile = null;
    }

    #endregion
  }
}
