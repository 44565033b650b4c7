/*
 * Runs the car's entry into the race. OnBegin caches the current lane; outside code then either
 * snaps the car to that lane's point for the start speed ratio, or tweens it there from an initial
 * anchor. The state passes to the normal state automatically when the tween ends, or through a
 * manual call.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Intro state called when the car is used in the minigame. In this state, the car run its intro behaviour.
/// </summary>
public class CarIntroState : CarState {
    public delegate void OnCarIntroCompleted();

    public OnCarIntroCompleted m_OnCarIntroCompleted;

    [SerializeField] protected Transform m_InitialPosition;
    [SerializeField] protected bool m_AutoComplete = true;

    protected Lane m_CurrentLane;
    private Vector3 m_FinalPosition;

    public override void OnBegin()
    {
        base.OnBegin();
        // Both MoveInScreenIntro and PlaceCarOnStartAnchor read this lane, so they only work after
        // OnBegin has run.
        m_CurrentLane = m_CarContext.GetCurrentLane();
    }

    public void DoManualIntroCompletion()
    {
        m_NextStateID = eCarStateId.NORMAL_STATE;
        m_IsDone = true;
    }

    public void MoveInScreenIntro()
    {
        m_CarContext.transform.position = m_InitialPosition.position;
        m_CarContext.SfxHandler.PlayEngineIntroAndLoop();
        m_FinalPosition = m_CurrentLane.GetCarAccessiblePoint(m_CarContext.CurrentSpeedController.StartSpeedRatio);
        MoveTo(m_FinalPosition);
    }

    public void PlaceCarOnStartAnchor()
    {
        m_CarContext.transform.position = m_CurrentLane.GetCarAccessiblePoint(m_CarContext.CurrentSpeedController.StartSpeedRatio);
    }

    /// <summary>
    /// Moves the car to given position
    /// </summary>
    /// <param name="position">Position.</param>
    protected virtual void MoveTo(Vector3 position)
    {
        Hashtable iTweenData = new Hashtable();
        iTweenData.Add("position"        , m_FinalPosition);
        iTweenData.Add("time"            , 3f);
        iTweenData.Add("oncompletetarget", this.gameObject);
        // iTween looks up OnIntroCompleted by name on this state's object after the 3-second move,
        // so renaming that method silently stops completion.
        iTweenData.Add("oncomplete"      , "OnIntroCompleted");

        iTween.MoveTo(m_CarContext.gameObject, iTweenData);
    }

    // callback of the iTween MoveTo method
    protected void OnIntroCompleted()
    {
        if (m_OnCarIntroCompleted != null)
        {
            m_OnCarIntroCompleted();
        }

        // With auto-complete off, the state stays active until DoManualIntroCompletion is called.
        if (m_AutoComplete)
        {
            m_NextStateID = eCarStateId.NORMAL_STATE;
            m_IsDone = true;
        }
    }
}
