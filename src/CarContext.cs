using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Core class for the player car in a Morbots Race minigame. It implements a finite state machine for the car
/// to dictate its behaviour in the minigame.
/// </summary>
public class CarContext : CommonContext 
{
    private const string SWIPE_UP_ID = "SwipeUp";
    private const string SWIPE_DOWN_ID = "SwipeDown";

    [SerializeField] protected PathHint m_PathHint;
    [SerializeField] protected SpeedController m_SpeedController;
    [SerializeField] protected CarVFXHandler m_VfxHandler;
    [SerializeField] protected CarSFXHandler m_SfxHandler;

    protected Vector2 m_StartTouchPosition;
    protected Vector2 m_LastTouchPosition;

    /// <summary>
    /// Minimum drag distance from the start point, in touch position units, before a swipe counts.
    /// </summary>
    protected float m_SwipeDistanceThreshold = 25f;

    protected List<Lane> m_Lanes = new List<Lane>();
    protected int m_CurrentLaneIndex = 0;
    protected float m_BulletTimeMultiplier = 1f;
    protected float m_CurrentSpeedRatio;
    protected bool m_IsInBulletTimeZone;
    protected bool m_UpdateCarVFX = false;

    private bool m_ShowHint = true;

    public List<Lane> Lanes
    {
        get { return m_Lanes; }
        set { m_Lanes = value; }
    }

    public int CurrentLaneIndex
    {
        get { return m_CurrentLaneIndex; }
        set { m_CurrentLaneIndex = value; }
    }

    public SpeedController CurrentSpeedController
    {
        get { return m_SpeedController; }
    }

    public bool UpdateCarVFX
    {
        set { m_UpdateCarVFX = value; }
    }

    public CarVFXHandler VfxHandler
    {
        get { return m_VfxHandler; }
    }

    public CarSFXHandler SfxHandler
    {
        get { return m_SfxHandler; }
    }

    public bool ShouldShowHint
    {
        get { return m_ShowHint; }
        set { m_ShowHint = value; }
    }

    protected override void Update() 
    {
        base.Update();

        // Bullet time is updated every frame, inside or outside a zone, so the multiplier can ramp
        // both ways.
        if (m_IsInBulletTimeZone)
        {
            m_SpeedController.UpdateBulletTimeInsideZone();
        }
        else
        {
            m_SpeedController.UpdateBulletTimeOutsideZone();
        }

        if (m_UpdateCarVFX)
        {
            // The speed passed on is the product of speed ratio and bullet time, e.g. 0.8 * 0.5
            // gives 0.4.
            m_VfxHandler.UpdateCarAnimation(CurrentSpeedController.CurrentSpeedRatio * CurrentSpeedController.BulletTimeMultiplier, CurrentSpeedController.BulletTimeMultiplier);
        }
    }

    public void Pause()
    {
        m_SfxHandler.PauseAllCarLoops();
    }

    public void Resume()
    {
        m_SfxHandler.ResumeAllCarLoops();
    }

    /// <summary>
    /// Initialize the context.
    /// </summary>
    public override void Init()
    {
        base.Init();
        // Every run starts in the intro state.
        SetCurrentState(eCarStateId.INTRO_STATE);
    }

    /// <summary>
    /// Raises the touch began event. Stores the starting position of the touch.
    /// </summary>
    /// <param name="evt">touch event</param>
    public override void OnTouchBegan(TouchEvent evt)
    {
        m_StartTouchPosition = evt.position;
        m_LastTouchPosition = evt.position;
    }

    /// <summary>
    /// Raises the touch moved event. 
    /// A swipe is registered once the touch is a certain distance away from its starting position.
    /// Keeps track of the released swipes and swipe starting position.
    /// If we do get a target distance, we're checking the initial starting position and config the according swipe.
    /// If we didn't, let's see if we're in the same movement motion (in case of two release when swiping). If we're changing swipe direction, reset the starting position.
    /// </summary>
    /// <param name="evt">touch event</param>
    public override void OnTouchMoved(TouchEvent evt)
    {
        float distance = Vector2.Distance(m_StartTouchPosition, evt.position);

        if(distance >= m_SwipeDistanceThreshold)
        {
            // Swipe down if your start y is bigger than your current
            if (m_StartTouchPosition.y >= evt.position.y)
            {
                OnSwipeDown();
            }
            else
            {
                OnSwipeUp();
            }

            // Resetting the start point lets one long drag fire several swipes, one every 25
            // units.
            m_StartTouchPosition = evt.position;
        }
        // Keep track of "released" swipe between the current position and the last mouvement position. We want to know if there was two difference releases
        // when the player was doing one swipe.
        else
        {
            // The drag is heading up; a move back down starts a new swipe from here.
            if (m_LastTouchPosition.y > m_StartTouchPosition.y)
            {
                if(evt.position.y < m_LastTouchPosition.y)
                {
                    // Released
                    m_StartTouchPosition = evt.position;
                }
            }
            else if(m_LastTouchPosition.y < m_StartTouchPosition.y)
            {
                // Released
                if(evt.position.y > m_LastTouchPosition.y)
                {
                    m_StartTouchPosition = evt.position;
                }
            }
        }
    }

    /// <summary>
    /// Raises the touch ended event.
    /// </summary>
    /// <param name="evt">touch event</param>
    public override void OnTouchEnded(TouchEvent evt)
    {
    }

    /// <summary>
    /// On swipe up. Just send this message to the store running state
    /// </summary>
    public virtual void OnSwipeUp()
    {
        if (m_CurrentState != null)
        {
            (m_CurrentState as CarState).OnSwipeUp();
        }
    }

	/// <summary>
	/// On swipe down. Just send this message to the store running state
	/// </summary>
	public virtual void OnSwipeDown()
	{
        if (m_CurrentState != null)
        {
            (m_CurrentState as CarState).OnSwipeDown();
        }
	}

    /// <summary>
    /// Event when the car is colliding with an obstacle. (eg : police car)
    /// </summary>
    public virtual void OnCollisionWithObstacle()
    {
        SetCurrentState(eCarStateId.ACCIDENT_STATE);
    }

    public virtual void OnBulletTimeZoneEntered()
    {
        ShowHint();
        m_IsInBulletTimeZone = true;
        m_SfxHandler.PlayBulletTimeIntroAndLoop();
    }

    public virtual void OnBulletTimeZoneExit()
    {
        HideHint();
        m_IsInBulletTimeZone = false;
        m_SfxHandler.PlayBulletTimeOutro();
    }


    /// <summary>
    /// If there is an index up
    /// </summary>
    /// <returns></returns>
    public virtual bool DoesLaneUpExist()
    {
        int indexLaneUp = m_CurrentLaneIndex + 1;
        // Lane index 0 is the lowest; higher indices are further up.
        return indexLaneUp < m_Lanes.Count;
    }

    /// <summary>
    /// If there is an index down
    /// </summary>
    /// <returns></returns>
    public virtual bool IsLaneDownExist()
    {
        int indexLaneDown = m_CurrentLaneIndex - 1;
        return indexLaneDown >= 0;
    }

    /// <summary>
    /// Return the lane for the given lane index
    /// </summary>
    /// <param name="index">Index.</param>
    public virtual Lane GetLane(int index)
    {
        // No bounds check; an index outside m_Lanes throws.
        return m_Lanes[index];
    }

    /// <summary>
    /// Gets the current lane in which the Car_LOD is running on.
    /// </summary>
    /// <returns>The current lane.</returns>
    public virtual Lane GetCurrentLane()
    {
        return m_Lanes[m_CurrentLaneIndex];
    }

    /// <summary>
    /// Changes to lane desired lane. The given delegate will be called when changing lane is complete.
    /// </summary>
    /// <param name="laneIndex">Lane index.</param>
    /// <param name="onCompleteDelegate">On complete delegate.</param>
    public virtual void ChangeToLane(int laneIndex, CarChangeLaneState.OnChangeLaneCompleted onCompleteDelegate)
    {
        CarChangeLaneState changeLaneState = GetState(eCarStateId.CHANGE_LANE_STATE) as CarChangeLaneState;
        // The delegate is replaced on every call, so a null argument clears any earlier callback.
        changeLaneState.m_OnChangeLaneCompleted = onCompleteDelegate;
        changeLaneState.NextLane = laneIndex;
        SetCurrentState(eCarStateId.CHANGE_LANE_STATE);
    }

    protected virtual void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<BulletTimeZone>() != null)
        {
            OnBulletTimeZoneEntered();
        }
        else if (other.GetComponent<RaceObstacle>() != null && m_CurrentState.StateId != eCarStateId.OUTRO_STATE)
        {
            other.GetComponent<RaceObstacle>().IsDodged = false;
            Collider[] allColliders = other.GetComponentsInChildren<Collider>();
            foreach(Collider col in allColliders)
            {
                // All of the obstacle's colliders are disabled so one obstacle triggers only one
                // accident.
                col.enabled = false;
            }

            OnCollisionWithObstacle();
        }
    }

    protected virtual void OnTriggerExit(Collider other)
    {
        if (other.GetComponent<BulletTimeZone>() != null)
        {
            OnBulletTimeZoneExit();
        }
    }

    protected virtual void ShowHint()
    {
        // The hint is shown only once, because m_ShowHint is cleared after it starts.
        if (!m_ShowHint)
        {
            return;
        }

        if (m_CurrentState.StateId != eCarStateId.CHANGE_LANE_STATE)
        {
            // Up is hinted when a higher lane exists; otherwise down.
            if (DoesLaneUpExist() && !IsCarOnUpperLane())
            {
                m_PathHint.StartHint(SWIPE_UP_ID);
            }
            else
            {
                m_PathHint.StartHint(SWIPE_DOWN_ID);
            }
        }
        else
        {
            if (!DoesLaneUpExist() && IsCarOnUpperLane())
            {
                m_PathHint.StartHint(SWIPE_UP_ID);
            }
            else
            {
                m_PathHint.StartHint(SWIPE_DOWN_ID);
            }
        }

        // Cleared after any hint starts; set ShouldShowHint to true to show it again.
        m_ShowHint = false;
    }

    protected virtual void HideHint()
    {
        m_PathHint.StopHint();
    }

    private bool IsCarOnUpperLane()
    {
        // True on the highest index; with an empty list this compares with -1.
        return m_CurrentLaneIndex == m_Lanes.Count - 1;
    }
}
