using UnityEngine;

/// <summary>
/// Running state of the car: it speeds back up toward full speed, follows its lane point for the
/// speed ratio, and turns swipes into lane changes.
/// </summary>
public class CarNormalState : CarState
{
    /// <summary>
    /// Speed ratio gained per second while running, e.g. from 0.4 back to full speed in 6 seconds.
    /// </summary>
    protected const float ACCELERATION_RATE = 0.1f;

    public override void UpdateState()
    {
        base.UpdateState();

        // Setting the ratio every frame also hands the speed to obstacles spawned since the last
        // change.
        m_CarContext.CurrentSpeedController.Accelerate(ACCELERATION_RATE);
        m_CarContext.transform.position = m_CarContext.GetCurrentLane().GetCarAccessiblePoint(m_CarContext.CurrentSpeedController.CurrentSpeedRatio);
    }

    public override void OnSwipeUp()
    {
        if (m_CarContext.DoesLaneUpExist())
        {
            m_CarContext.ChangeToLane(m_CarContext.CurrentLaneIndex + 1, null);
        }
    }

    public override void OnSwipeDown()
    {
        if (m_CarContext.IsLaneDownExist())
        {
            m_CarContext.ChangeToLane(m_CarContext.CurrentLaneIndex - 1, null);
        }
    }
}
