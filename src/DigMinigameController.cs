/*
 * Runs a dig minigame. Awake loads the boulder asset under its loader. Initialize places the
 * boulder at the grid's starting tile with a z offset, puts it in its intro state, listens for
 * reached tiles and starts the GPS arrow. During play, each touch is turned from screen to world
 * position into a grid tile, which is queued as a boulder destination. When the boulder reaches an
 * EN tile, the game is flagged complete, further touches stop queuing tiles and the current state
 * is marked done. The outro skips straight to waiting for voice-over to end.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using DigMinigame;
using ResourceAssetLoader;
using ResourceAssetLoader.AssetBundleTable;

public class DigMinigameController : MinigameController
{
    protected const float MAIN_CAMERA_ROTATION = 29.1f;

    [SerializeField]
    protected GridController m_GridController;
    [SerializeField]
    protected eOrientation m_BoulderOrientation = eOrientation.EAST;
    [SerializeField]
    protected Loader m_BoulderLoader;
    [SerializeField]
    protected GPSArrow m_GPSArrow;
    [SerializeField]
    protected GameObject m_GPSArrowTarget;
    [SerializeField]
    protected PathHint m_FTUXPathHint;

    protected BoulderDigContext m_Boulder;
    /// <summary>
    /// Added to the starting tile's position and also handed to the boulder as its ZOffset.
    /// </summary>
    private Vector3 m_BoulderZOffset = new Vector3(0f, 0f, -10.5f);

    /// <summary>
    /// Set once in OnTileReached and never reset; it stops touch input from adding destinations.
    /// </summary>
    private bool m_GameCompleted;

    public BoulderDigContext Boulder
    {
        get { return m_Boulder; }
    }

    public GridController GridController
    {
        get { return m_GridController; }
    }

    //***********************************************************
    // Monobehaviour functions
    //***********************************************************

    protected override void Awake()
    {
        base.Awake();
        // Replaces any inspector value with the first GridController found in the children.
        m_GridController = GetComponentInChildren<GridController>();
        // Loads the first asset path of the loader as a child of the loader's transform and keeps
        // its BoulderDigContext.
        m_Boulder = m_BoulderLoader.LoadAndAssignAssetAsChildren(m_BoulderLoader.m_AssetPathList[0].key, m_BoulderLoader.transform, true, false, true).GetComponent<BoulderDigContext>();
    }

    //***********************************************************
    // MinigameController overrides
    //***********************************************************
    public override void Initialize()
    {
        // Fetches the boulder again from the children, which include the asset loaded in Awake.
        m_Boulder = GetComponentInChildren<BoulderDigContext>();

        Tile boulderStartingTile = m_GridController.GetStartingTile();
        m_Boulder.transform.position = boulderStartingTile.DestinationGameObject.transform.position + m_BoulderZOffset;
        m_Boulder.ZOffset = m_BoulderZOffset;

        m_Boulder.SetStartingTile(boulderStartingTile, m_BoulderOrientation);
        m_Boulder.AddDestinationTile(boulderStartingTile, true);
        // Removed again in OnDestroy.
        m_Boulder.OnReachedTile += this.OnTileReached;
        m_Boulder.SetCurrentState(eBoulderDigStateId.INTRO_STATE);

        m_GPSArrow.StartArrow(m_GPSArrowTarget);

        base.Initialize();
    }

    protected override void OnDestroy()
    {
        this.m_Boulder.OnReachedTile -= OnTileReached;

        base.OnDestroy();
    }

    public override void OnIntroCompleted()
    {
        base.OnIntroCompleted();
        // float.MaxValue as the speed passed to Follow, unlike the capped speeds used during the
        // intro.
        MiniGameCameraHandler.Instance.Follow(m_Boulder.gameObject, float.MaxValue);
        m_Boulder.OnIntroCompleted();
    }

    public override bool OnTouchBegan(TouchEvent evt)
    {
        // After completion, touches still reach the base class so touch tracking stays balanced
        // with OnTouchEnded.
        if (!m_GameCompleted)
        {
            m_Boulder.AddDestinationTile(GetTileFromTouch(evt));

            if (m_FTUXPathHint != null)
            {
                // A touch start calls StopHint, while a drag calls EndHint below.
                m_FTUXPathHint.StopHint();
            }
        }

        // Stack up the base one to keep track of touch events
        return base.OnTouchBegan(evt);
    }

    public override void OnTouchMoved(TouchEvent evt)
    {
        if (!m_GameCompleted)
        {
            // Unlike OnTouchBegan, the base handler is skipped once the game is complete.
            base.OnTouchMoved(evt);
            m_Boulder.AddDestinationTile(GetTileFromTouch(evt));

            if (m_FTUXPathHint != null)
            {
                m_FTUXPathHint.EndHint();
            }
        }
    }

    public override void OnTouchEnded(TouchEvent evt)
    {
        // Stack up the base one to keep track of touch events
        base.OnTouchEnded(evt);
    }

    public override void PlayOutro()
    {
        // There is no outro animation, so this goes straight to waiting for the voice-over.
        OnOutroCompleted();
    }

    //***********************************************************
    // Custom functions
    //***********************************************************

    protected Vector3 GetWorldPositionFromTouch(TouchEvent evt)
    {
        return MiniGameCameraHandler.MainCamera.ScreenToWorldPoint(evt.position);
    }

    protected Tile GetTileFromTouch(TouchEvent evt)
    {
        return m_GridController.GetTileByPosition(GetWorldPositionFromTouch(evt));
    }

    protected void OnTileReached(Tile reachedTile)
    {
        // Only an EN tile ends the game, and only the first time it is reached.
        if ((reachedTile.Type == Tile.eTileType.EN) && !m_GameCompleted)
        {
            m_GameCompleted = true;
            m_MinigameContext.CurrentState.IsDone = true;
            m_GPSArrow.StopArrow();
        }
    }

    protected void OnOutroCompleted()
    {
        // Waits for GenericFunctions to report that voice-over has ended, then marks the current
        // state done.
        StartCoroutine(GenericFunctions.WaitForVOEnded(OnVODone));
    }

    protected void OnVODone()
    {
        m_MinigameContext.CurrentState.IsDone = true;
    }
}
