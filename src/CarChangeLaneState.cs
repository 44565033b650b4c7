using UnityEngine;

/// <summary>
/// State state of the car when it change lane.
/// </summary>
public class CarChangeLaneState : CarState 
{
    public delegate void OnChangeLaneCompleted();

    /// <summary>
    /// On target threshold. Actually, it is just the médium radius of the LOD which is tolerable when switching from
    /// a lane to another.
    /// </summary>
    protected const float ON_TARGET_THRESHOLD = 10f;

    /// <summary>
    /// Movement speed in pixel/second of the LOD when it's moving from a lane to another. The play can only move accross lane 
    /// to avoid the chase cars. It is only the inertia effect of moving the car from a lane to another.
    /// </summary>
    protected const float MOVEMENT_SPEED = 500f;

    /// <summary>
    /// Movement deceleration rate of the car when it's moving from a lane to another.
    /// </summary>
    protected const float DECELARATION_RATE = 0.25f;

    public OnChangeLaneCompleted m_OnChangeLaneCompleted;

    protected int m_NextLaneIndex;
    protected Lane m_NextLane;
    protected Vector3 m_Target;

    public int NextLane
    {
        get { return m_NextLaneIndex; }
        set { m_NextLaneIndex = value; }
    }

    public override void OnBegin()
    {
        base.OnBegin();

        Lane lane = m_CarContext.GetLane(m_NextLaneIndex);
        // The sound plays only when the target lane differs from the last one this state moved to.
        if (lane != m_NextLane)
        {
            m_CarContext.SfxHandler.PlayChangeLaneSFX();
        }

        m_NextLane = lane;

        // Brake particles fire only while bullet time is slowing the game.
        if (m_CarContext.CurrentSpeedController.BulletTimeMultiplier < 1)
        {
            m_CarContext.VfxHandler.TriggerBreaks();
        }

    }

    public override void UpdateState()
    {
        base.UpdateState();

        // The target is recomputed each frame because the lane point moves with the speed ratio.
        m_Target =  m_NextLane.GetCarAccessiblePoint(m_CarContext.CurrentSpeedController.CurrentSpeedRatio);
        float distanceTarget = Vector3.Distance(m_CarContext.transform.position, m_Target);

        if (distanceTarget <= ON_TARGET_THRESHOLD)
        {
            // The lane index changes only on arrival, so during the move the car still counts as
            // on its old lane.
            m_CarContext.CurrentLaneIndex = m_NextLaneIndex;

            m_NextStateID = eCarStateId.NORMAL_STATE;

            if (m_OnChangeLaneCompleted != null)
            {
                // Called before m_IsDone is set, so it runs while this state is still current.
                m_OnChangeLaneCompleted();
            }

            m_IsDone = true;
        }
        else
        {
            //Don't want to go at maximum speed when changing road lane
            m_CarContext.CurrentSpeedController.Decelerate(DECELARATION_RATE);

            //ignore bullet time effect
            float speedMultiplier = m_CarContext.CurrentSpeedController.BulletTimeMultiplier;
            if (m_CarContext.CurrentSpeedController.BulletTimeMultiplier < 1f)
            {
                // Under bullet time the multiplier is scaled by 10 and clamped to 1, e.g. 0.05
                // becomes 0.5 and anything from 0.1 up moves at full speed.
                speedMultiplier = m_CarContext.CurrentSpeedController.BulletTimeMultiplier * ON_TARGET_THRESHOLD;
                speedMultiplier = Mathf.Clamp01(speedMultiplier);
            }

            // MoveTowards never overshoots, so the threshold check is reached once within 10
            // units.
            m_CarContext.transform.position = Vector3.MoveTowards(m_CarContext.transform.position, m_Target, MOVEMENT_SPEED * speedMultiplier * Time.deltaTime);
        }
    }
}
