using UnityEngine;

/// <summary>
/// A bot's arm posed by its clip: the clip is held still and its normalized time is the pose, 0 at
/// m_MinAngle and 1 at m_MaxAngle (the other way round when m_IsAnimationReversed). Angles are in
/// degrees, from the arm's position to the point, counter-clockwise from the right.
/// </summary>
public class ArmController : MonoBehaviour
{
    [SerializeField] protected Animation m_Animation;
    [SerializeField] protected string m_AnimationName;
    [SerializeField] protected float m_MinAngle;
    [SerializeField] protected float m_MaxAngle = 180.0f;
    [SerializeField] protected bool m_IsAnimationReversed;

    public virtual void Init(float ratio = 0.0f)
    {
        UpdateAnimation(ratio);
    }

    public void UpdateAnimation(TouchEvent evt)
    {
        Camera camera = (MiniGameCameraHandler.Instance != null) ? MiniGameCameraHandler.MainCamera : CameraManager.Instance.MainCamera;
        UpdateAnimation(camera.ScreenToWorldPoint(evt.position));
    }

    public virtual void UpdateAnimation(Vector3 worldPosition)
    {
        Vector3 direction = worldPosition - transform.position;
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        float ratio = Mathf.InverseLerp(m_MinAngle, m_MaxAngle, angle);

        UpdateAnimation(m_IsAnimationReversed ? 1.0f - ratio : ratio);
    }

    public virtual void UpdateAnimation(float ratio)
    {
        if (m_Animation == null)
        {
            return;
        }

        AnimationState state = m_Animation[m_AnimationName];

        if (!m_Animation.IsPlaying(m_AnimationName))
        {
            m_Animation.Play(m_AnimationName);
        }

        state.speed = 0.0f;
        state.normalizedTime = Mathf.Clamp01(ratio);
    }
}
