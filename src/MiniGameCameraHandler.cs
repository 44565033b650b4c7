/*
 * Each LateUpdate removes last frame's shake offset from the camera position, steps toward the
 * follow target or the MoveTo destination in the x/y plane, and clamps the result to the limits.
 * It then adds a new shake offset and updates the filter colour. Follow and MoveTo cancel each
 * other. The static Instance is the handler awoken last, and only that handler's OnDestroy clears
 * it. The filter either runs a sine pulse or eases toward a target ratio, and while a pulse runs
 * it overrides the easing.
 */
using System;
using UnityEngine;

/// <summary>
/// The minigame's own camera: follows a target or moves to a point at a maximum speed (world units
/// per second; float.MaxValue snaps), kept inside the level limits when they are set, shakes, and
/// tints its colour filter.
/// </summary>
public class MiniGameCameraHandler : MonoBehaviour
{
    public enum eCameraLimit
    {
        TOP,
        BOTTOM,
        LEFT,
        RIGHT
    }

    /// <summary>
    /// Shake radius in world units, since each frame's offset is Random.insideUnitCircle scaled by
    /// this amplitude.
    /// </summary>
    protected const float DEFAULT_SHAKE_AMPLITUDE = 10.0f;

    private static MiniGameCameraHandler m_Instance;

    [SerializeField] protected Camera m_Camera;
    [SerializeField] protected Transform m_BottomLeftLimit;
    [SerializeField] protected Transform m_TopRightLimit;
    [SerializeField] protected Renderer m_Filter;
    [SerializeField] protected Color m_MainColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    /// <summary>
    /// Lerped from m_MainColor by m_FilterRatio. With these defaults, ratio 0.5 gives (1, 0.7, 0.5,
    /// 0.25).
    /// </summary>
    [SerializeField] protected Color m_FilterColor = new Color(1.0f, 0.4f, 0.0f, 0.5f);

    /// <summary>
    /// Called once when a MoveTo reaches its x/y destination; following a target never calls it.
    /// </summary>
    public Action m_OnMovementDone;

    protected GameObject m_FollowTarget;
    protected bool m_IsMoving;
    protected Vector3 m_Destination;
    protected float m_MaxSpeed;

    protected bool m_CanShake = true;
    /// <summary>
    /// The offset added last frame. LateUpdate and GetCameraLimit subtract it, so movement,
    /// clamping and limits use the unshaken position.
    /// </summary>
    protected Vector3 m_ShakeOffset;
    protected float m_ShakeTime;
    protected float m_ShakeDuration;
    protected float m_ShakeAmplitude;
    protected bool m_IsShakeLooping;
    protected Action m_OnShakeDone;

    /// <summary>
    /// Current blend: 0 is the main colour and 1 is the filter colour.
    /// </summary>
    protected float m_FilterRatio;
    protected float m_FilterTargetRatio;
    protected float m_FilterSpeed;
    /// <summary>
    /// While m_FilterAnimationDuration is above 0, the pulse drives m_FilterRatio and the target
    /// ratio is ignored.
    /// </summary>
    protected float m_FilterAnimationTime;
    protected float m_FilterAnimationDuration;
    protected bool m_IsFilterLooping;

    public static MiniGameCameraHandler Instance { get { return m_Instance; } }

    public static Camera MainCamera { get { return (m_Instance != null) ? m_Instance.m_Camera : null; } }

    public bool CanShake
    {
        get { return m_CanShake; }
        set { m_CanShake = value; }
    }

    protected virtual void Awake()
    {
        // The last handler awoken becomes Instance. The check in OnDestroy stops an earlier
        // handler from clearing it when that handler is destroyed.
        m_Instance = this;

        if (m_Camera == null)
        {
            m_Camera = GetComponent<Camera>();
        }
    }

    protected virtual void OnDestroy()
    {
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    protected virtual void LateUpdate()
    {
        Transform cameraTransform = m_Camera.transform;
        // Removing last frame's shake keeps offsets from piling up in the camera's real position.
        Vector3 position = cameraTransform.position - m_ShakeOffset;

        if (m_FollowTarget != null)
        {
            position = Step(position, m_FollowTarget.transform.position);
        }
        else if (m_IsMoving)
        {
            position = Step(position, m_Destination);

            // Exact equality works because Vector2.MoveTowards returns the target itself once it
            // is within one step.
            if (position.x == m_Destination.x && position.y == m_Destination.y)
            {
                m_IsMoving = false;

                if (m_OnMovementDone != null)
                {
                    m_OnMovementDone();
                }
            }
        }

        // Clamping happens before the shake is added, so a shake can move the view past the limits
        // by up to its amplitude.
        cameraTransform.position = ClampToLimits(position) + UpdateShake();

        UpdateFilter();
    }

    public void Follow(GameObject target, float maxSpeed = float.MaxValue)
    {
        m_IsMoving = false;
        m_FollowTarget = target;
        // With float.MaxValue, the step length stays far above any distance, so the camera lands
        // on the target in one frame.
        m_MaxSpeed = maxSpeed;
    }

    public void CancelFollow()
    {
        m_FollowTarget = null;
    }

    public void MoveTo(Vector3 destination, float maxSpeed)
    {
        m_FollowTarget = null;
        m_IsMoving = true;
        // The destination keeps the camera's z and is clamped up front. A point outside the limits
        // therefore becomes a reachable one, and the arrival check in LateUpdate can match it.
        m_Destination = ClampToLimits(new Vector3(destination.x, destination.y, m_Camera.transform.position.z));
        m_MaxSpeed = maxSpeed;
    }

    /// <summary>
    /// The point of the limit on the camera's axis: the level limit when set, else the edge of the
    /// view.
    /// </summary>
    public Vector3 GetCameraLimit(eCameraLimit limit)
    {
        Vector3 position = m_Camera.transform.position - m_ShakeOffset;
        float halfHeight = m_Camera.orthographicSize;
        float halfWidth = halfHeight * m_Camera.aspect;

        switch (limit)
        {
            case eCameraLimit.TOP:
                // When a level limit is set, only that edge's coordinate is replaced; the other
                // axis keeps the camera's position.
                position.y = (m_TopRightLimit != null) ? m_TopRightLimit.position.y : position.y + halfHeight;
                break;
            case eCameraLimit.BOTTOM:
                position.y = (m_BottomLeftLimit != null) ? m_BottomLeftLimit.position.y : position.y - halfHeight;
                break;
            case eCameraLimit.LEFT:
                position.x = (m_BottomLeftLimit != null) ? m_BottomLeftLimit.position.x : position.x - halfWidth;
                break;
            case eCameraLimit.RIGHT:
                position.x = (m_TopRightLimit != null) ? m_TopRightLimit.position.x : position.x + halfWidth;
                break;
        }

        return position;
    }

    /// <summary>
    /// A looping shake starts again when it ends, until another shake replaces it.
    /// </summary>
    public void ShakeCamera(float duration, float amplitude = DEFAULT_SHAKE_AMPLITUDE, bool isLooping = false, Action onShakeDone = null)
    {
        if (!m_CanShake)
        {
            if (onShakeDone != null)
            {
                onShakeDone();
            }
            // When shaking is off, the callback still runs at once, so callers that wait on it
            // still go on.
            return;
        }

        m_ShakeTime = 0.0f;
        m_ShakeDuration = duration;
        m_ShakeAmplitude = amplitude;
        m_IsShakeLooping = isLooping;
        m_OnShakeDone = onShakeDone;
    }

    /// <summary>
    /// Tints the filter toward ratio (0 main colour, 1 filter colour) over time seconds.
    /// </summary>
    public void UpdateColorOnRatio(float ratio, float time)
    {
        m_FilterAnimationDuration = 0.0f;
        SetFilterTarget(Mathf.Clamp01(ratio), time);
    }

    /// <summary>
    /// One pulse of the filter, in and out over duration; a looping one pulses until stopped.
    /// </summary>
    public void AnimateCameraFilter(float duration, bool isLooping = false)
    {
        m_FilterAnimationTime = 0.0f;
        m_FilterAnimationDuration = duration;
        m_IsFilterLooping = isLooping;
    }

    public void StopVignetteColorationAndRevertToMainColor(float time)
    {
        m_FilterAnimationDuration = 0.0f;
        SetFilterTarget(0.0f, time);
    }

    protected Vector3 Step(Vector3 from, Vector3 to)
    {
        // Moves at most m_MaxSpeed times deltaTime. At speed 5 and 0.02 seconds per frame, the
        // camera moves 0.1 units toward the target.
        Vector2 step = Vector2.MoveTowards(new Vector2(from.x, from.y), new Vector2(to.x, to.y), m_MaxSpeed * Time.deltaTime);
        return new Vector3(step.x, step.y, from.z);
    }

    protected Vector3 ClampToLimits(Vector3 position)
    {
        // Clamping needs both limits; if either is missing, the position is returned unchanged.
        if (m_BottomLeftLimit == null || m_TopRightLimit == null)
        {
            return position;
        }

        float halfHeight = m_Camera.orthographicSize;
        float halfWidth = halfHeight * m_Camera.aspect;

        // The limits bound the view's edges, so the centre is kept half a view inside them. A left
        // limit at x 0 with a half width of 4 puts the lowest centre x at 4.
        position.x = ClampAxis(position.x, m_BottomLeftLimit.position.x + halfWidth, m_TopRightLimit.position.x - halfWidth);
        position.y = ClampAxis(position.y, m_BottomLeftLimit.position.y + halfHeight, m_TopRightLimit.position.y - halfHeight);
        return position;
    }

    protected static float ClampAxis(float value, float min, float max)
    {
        // When the level is smaller than the view, min exceeds max and the midpoint is used: min 4
        // and max 2 give 3.
        return (min > max) ? (min + max) * 0.5f : Mathf.Clamp(value, min, max);
    }

    protected Vector3 UpdateShake()
    {
        // Reset every frame, so a finished or absent shake leaves no offset.
        m_ShakeOffset = Vector3.zero;

        if (m_ShakeDuration <= 0.0f)
        {
            return m_ShakeOffset;
        }

        m_ShakeTime += Time.deltaTime;

        if (m_ShakeTime >= m_ShakeDuration)
        {
            if (m_IsShakeLooping)
            {
                m_ShakeTime = 0.0f;
            }
            else
            {
                m_ShakeDuration = 0.0f;

                // Cleared before the call, so a callback that starts a new shake keeps its own
                // onShakeDone.
                Action onShakeDone = m_OnShakeDone;
                m_OnShakeDone = null;
                if (onShakeDone != null)
                {
                    onShakeDone();
                }
                return m_ShakeOffset;
            }
        }

        Vector2 offset = UnityEngine.Random.insideUnitCircle * m_ShakeAmplitude;
        m_ShakeOffset = new Vector3(offset.x, offset.y, 0.0f);
        return m_ShakeOffset;
    }

    protected void SetFilterTarget(float ratio, float time)
    {
        m_FilterTargetRatio = ratio;
        // The speed makes the change last time seconds: going from 0.2 to 0.8 over 2 seconds moves
        // 0.3 per second. A time of 0 or less snaps to the target on the next frame.
        m_FilterSpeed = (time > 0.0f) ? Mathf.Abs(ratio - m_FilterRatio) / time : float.MaxValue;
    }

    protected void UpdateFilter()
    {
        if (m_FilterAnimationDuration > 0.0f)
        {
            m_FilterAnimationTime += Time.deltaTime;

            // A looping pulse never ends here. A finished pulse drops the ratio to 0 and keeps the
            // old target and speed, so easing toward that target resumes on the next frame.
            if (m_FilterAnimationTime >= m_FilterAnimationDuration && !m_IsFilterLooping)
            {
                m_FilterAnimationDuration = 0.0f;
                m_FilterRatio = 0.0f;
            }
            else
            {
                // The sine of pi times the cycle fraction rises from 0 to 1 and back. At a quarter
                // of the duration the ratio is about 0.71.
                m_FilterRatio = Mathf.Sin(Mathf.PI * Mathf.Repeat(m_FilterAnimationTime / m_FilterAnimationDuration, 1.0f));
            }
        }
        else
        {
            m_FilterRatio = Mathf.MoveTowards(m_FilterRatio, m_FilterTargetRatio, m_FilterSpeed * Time.deltaTime);
        }

        if (m_Filter != null)
        {
            // Renderer.material gives this renderer its own material instance, so the tint does
            // not change other renderers that share the asset.
            m_Filter.material.color = Color.Lerp(m_MainColor, m_FilterColor, m_FilterRatio);
        }
    }
}
