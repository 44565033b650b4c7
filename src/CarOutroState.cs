/*
 * Drives the car off at the end of the minigame. After OnBegin caches the current lane, callers
 * move the car to a given point or to the lane point at parameter 0.9. The move is a linear iTween
 * that starts after a configurable delay and plays the engine outro sound. When the tween ends,
 * only the completion delegate is invoked; this state never marks itself done.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Outro state of the car called when the minigame ends.
/// </summary>
public class CarOutroState : CarState 
{
    public delegate void OnCarOutroCompleted();

    public OnCarOutroCompleted m_OnCarOutroCompleted;

    [SerializeField] protected float m_OutroDelay;
    [SerializeField] protected float m_OutOfScreenDuration = 5f;

    protected Lane m_CurrentLane;

    private Vector3 m_FinalPosition;

    public override void OnBegin()
    {
        base.OnBegin();
        m_CurrentLane = m_CarContext.GetCurrentLane();
    }

    public void MoveToPoint(Vector3 finalPosition)
    {
        m_FinalPosition = finalPosition;

        MoveTo(m_FinalPosition);
    }

    public void MoveOutOfScreen()
    {
        // Needs OnBegin first, since m_CurrentLane is only set there.
        m_FinalPosition = m_CurrentLane.GetPoint(0.9f);

        MoveTo(m_FinalPosition);
    }

    /// <summary>
    /// Moves the car to given position
    /// </summary>
    /// <param name="position">Position.</param>
    protected virtual void MoveTo(Vector3 position)
    {
        m_CarContext.SfxHandler.PlayEngineOutro();

        Hashtable iTweenData = new Hashtable();
        iTweenData.Add("delay"           , m_OutroDelay);
        iTweenData.Add("position"        , m_FinalPosition);
        iTweenData.Add("time"            , m_OutOfScreenDuration);
        iTweenData.Add("easetype"        , iTween.EaseType.linear);
        iTweenData.Add("oncompletetarget", this.gameObject);
        // The callback is found by name on this object, so OnOutroCompleted must keep its name.
        iTweenData.Add("oncomplete"      , "OnOutroCompleted");
        iTween.MoveTo(m_CarContext.gameObject, iTweenData);
    }

    // callback of the iTween MoveTo method
    protected void OnOutroCompleted()
    {
        if (m_OnCarOutroCompleted != null)
        {
            m_OnCarOutroCompleted();
        }
    }
}
