using UnityEngine;
/// <summary>
/// Car state accident. The car is an accident state when it collided with an obstacle. When this state
/// is in, the car automaticaly decrease its speed until the desired target is reach.
/// </summary>
public class CarAccidentState : CarState 
{
    /// <summary>
    /// Reduce the speed in the accident state
    /// </summary>
    protected const float DECELERATION_RATE = 0.5f;

    private const float HIT_CAMERA_SHAKE_TIME = 1f;
    private const float HIT_CAMERA_SHAKE_AMOUNT = 20f;

    protected Lane m_CurrentLane;
    protected float m_TargetSpeed;

    [SerializeField] private LandanoSprite m_ChaseCar;
    [SerializeField] private AnimationCurve m_HitAnimationCurve;

    public override void OnBegin()
    {
        base.OnBegin();

        m_CurrentLane = m_CarContext.GetCurrentLane();
        // The target is half the speed at impact, e.g. ratio 0.8 decelerates down to 0.4.
        m_TargetSpeed = Mathf.Clamp01(m_CarContext.CurrentSpeedController.CurrentSpeedRatio / 2f);

        m_CarContext.VfxHandler.TriggerAccident();
        m_CarContext.SfxHandler.PlayAccidentSFX();

        if (MiniGameCameraHandler.Instance != null)
        {
            // Guarded because the camera handler singleton may be absent.
            MiniGameCameraHandler.Instance.ShakeCamera(HIT_CAMERA_SHAKE_TIME, HIT_CAMERA_SHAKE_AMOUNT, false, null);
        }
    }

    public override void UpdateState()
    {
        base.UpdateState();

        // This divides by m_TargetSpeed, so a speed ratio of zero at impact gives a zero target.
        float speedRatio = (m_CarContext.CurrentSpeedController.CurrentSpeedRatio / m_TargetSpeed) % m_TargetSpeed;
        m_ChaseCar.color = Color.Lerp(Color.white, Color.red, m_HitAnimationCurve.Evaluate(speedRatio));

        Decelerate();
    }


    protected virtual void Decelerate()
    {
        // Speed drops first so the car is placed on the lane at the reduced speed ratio.
        m_CarContext.CurrentSpeedController.Decelerate(DECELERATION_RATE);
        MoveCarOnLane();

        //On the car stop move, reset its position to its lane position
        if (m_CarContext.CurrentSpeedController.CurrentSpeedRatio <= m_TargetSpeed)
        {
            // Reaching the target speed hands off to a lane change onto the current lane, which
            // pulls the car back onto its lane point.
            CarChangeLaneState nextState = m_CarContext.GetState(eCarStateId.CHANGE_LANE_STATE) as CarChangeLaneState;
            nextState.NextLane = m_CarContext.CurrentLaneIndex;

            m_NextStateID = eCarStateId.CHANGE_LANE_STATE;
            // The tint is reset here because the state ends before UpdateState can run again.
            m_ChaseCar.color = Color.white;
            m_IsDone = true;
        }
    }

    /// <summary>
    /// Applies the speedRatio to the CAR_LOD to get all his future positions
    /// </summary>
    protected virtual void MoveCarOnLane()
    {
        Vector3 Position = m_CurrentLane.GetCarAccessiblePoint(m_CarContext.CurrentSpeedController.CurrentSpeedRatio);
        // Only x and z follow the lane; the car's height is kept.
        m_CarContext.transform.position = new Vector3(Position.x, m_CarContext.transform.position.y, Position.z);
    }
}
