/*
 * Places an arrow that points toward a target in an orthographic 2D view. A ray is cast from the
 * stored camera center toward the target against the edge plane layer. On a hit, the arrow sits
 * near that edge, pulled inward and projected onto a circle, and turns to face the target. On a
 * miss, it hovers above or below the target and plays a pointing animation once it is close.
 * StartArrow snaps the arrow into place, and later Updates ease it. The target point is captured
 * only in StartArrow, and the camera center is set only there and in UpdateScreenCenterPosition.
 */
using UnityEngine;

public class GPSArrow : MonoBehaviour
{
    /// <summary>
    /// The largest inward pull, in world units, that CalculateX and CalculateY apply at a view
    /// edge.
    /// </summary>
    protected const float EDGE_THRESHOLD = 130f;
    /// <summary>
    /// Added to the center-to-target distance so the ray still reaches edge planes a little beyond
    /// the target.
    /// </summary>
    protected const float RAYCAST_DISTANCE_THRESHOLD = 90f;
    /// <summary>
    /// Radius of the circle around the camera center that LimitToRadius projects positions onto.
    /// </summary>
    protected const float RADIUS = 250f;
    /// <summary>
    /// Physics layer of the edge planes, used as the mask 1 &lt;&lt; 15.
    /// </summary>
    protected const int CAMERA_EDGE_PLANE_LAYER = 15;
    protected const float HEIGHT_ONTO_TARGET = 100f;
    protected const float ARROW_SPEED = 600f;
    protected const float ARROW_ROTATION_SPEED = 250f;
    protected const string ARROW_POINTING_ANIMATION_NAME = "GPSArrow";
    protected const float TARGET_OFFSET_Y = 100f;

    /// <summary>
    /// Z rotations used on a miss: 270 points the arrow down at a target below it, and 90 points it
    /// up at a target above it.
    /// </summary>
    protected const float ABOVE_ANGLE = 270f;
    protected const float UNDER_ANGLE = 90f;
    #region Inspector variables.

    [SerializeField]
    protected GameObject m_ArrowContainer = null;

    [SerializeField]
    protected LandanoSprite m_MiniGameIcon = null;

    [SerializeField]
    protected Animation m_Animation = null;

    [SerializeField]
    protected PulseHint m_PulseHint = null;

    [SerializeField]
    private Camera m_GameCamera = null;

    [SerializeField]
    protected float m_HeightOntoTarget = HEIGHT_ONTO_TARGET;

    [SerializeField]
    protected Vector3 m_IconEulerAngleOffset = Vector3.zero;

    [SerializeField]
    protected bool m_IgnoreEdges = false;

    [SerializeField]
    protected bool m_SetAboveTarget = true;

    [SerializeField]
    protected float m_ZPosition = -52f;

    [SerializeField]
    protected bool m_UseUnclampedXMovement = false;

    [SerializeField]
    protected bool m_UseUnclampedYMovement = false;
    #endregion

    #region Variables.
    protected bool m_IsActive = false;

    protected Vector3 m_ScreenCenterPosition = Vector3.zero;

    protected Transform m_Target = null;

    protected Vector3 m_TargetPosition = Vector3.zero;

    /// <summary>
    /// Set only when PlayAnimation actually starts the clip, and cleared only in StopAnimation.
    /// While it is set, the miss path stops moving the arrow.
    /// </summary>
    protected bool m_IsPlayingAnimation = false;

    /// <summary>
    /// False only from StartArrow's reset until the end of its first SetPosition. While it is
    /// false, position and rotation snap instead of easing.
    /// </summary>
    protected bool m_IsVisible = false;

    protected float m_Angle = ABOVE_ANGLE;
    #endregion

    #region Properties
    public bool IsActive { get { return m_IsActive; } }

    #endregion

    protected virtual void Awake()
    {
        m_ArrowContainer.SetActive(false);
        // Selects the miss rotation that matches the hover side chosen by OrientationSign.
        m_Angle = m_SetAboveTarget ? ABOVE_ANGLE : UNDER_ANGLE;
    }

    protected virtual void Update()
    {
        // While paused, the arrow neither moves nor rotates.
        if (PauseManager.Instance.IsPaused)
        {
            return;
        }

        if (m_IsActive)
        {
            SetPosition();
            SetIconRotation();
        }
    }

    public virtual void StartArrow(GameObject target)
    {
        if (!m_ArrowContainer.activeSelf)
        {
            m_ArrowContainer.SetActive(true);
        }

        m_ScreenCenterPosition = new Vector3(m_GameCamera.transform.position.x, m_GameCamera.transform.position.y, m_ZPosition);
        m_Target = target.transform;
        SetTargetPosition();
        // Makes the first SetPosition snap the arrow rather than ease it from wherever it was
        // left.
        m_IsVisible = false;
        SetPosition();
        SetIconRotation();

        // Runs after positioning, so it also clears a pointing animation that the snap may have
        // just started.
        StopAnimation();

        m_IsActive = true;
    }

    public virtual void UpdateScreenCenterPosition()
    {
        m_ScreenCenterPosition = new Vector3(m_GameCamera.transform.position.x, m_GameCamera.transform.position.y, m_ZPosition);
    }

    public virtual void StopArrow()
    {
        m_IsActive = false;
        m_ArrowContainer.SetActive(false);
        StopAnimation();
    }

    protected virtual void SetTargetPosition()
    {
        // Aims 100 units above the target, or below it when m_SetAboveTarget is false; e.g. a
        // target at y 0 gives y 100 or -100.
        m_TargetPosition = new Vector3(m_Target.position.x, m_Target.position.y + OrientationSign() * TARGET_OFFSET_Y, m_ZPosition);
    }

    protected virtual void SetPosition()
    {
        float raycastDist = Vector3.Distance(m_ScreenCenterPosition, m_TargetPosition) + RAYCAST_DISTANCE_THRESHOLD;
        var ray = new Ray(m_ScreenCenterPosition, (m_TargetPosition - m_ScreenCenterPosition).normalized);
        var hit = new RaycastHit();

        // With m_IgnoreEdges set, no ray is cast and the miss path is always taken.
        if (!m_IgnoreEdges && Physics.Raycast(ray, out hit, raycastDist, 1 << CAMERA_EDGE_PLANE_LAYER))
        {
            OnRaycastHit(hit);
        }
        else
        {
            OnRaycastMiss();
        }

        m_IsVisible = true;
    }

    protected virtual void OnRaycastHit(RaycastHit rayCastHit)
    {
        StopAnimation();

        // Pulls the hit point inward from the edge, then projects it onto the circle in the same
        // direction. Each axis takes the circle value unless its unclamped flag is set.
        float posX = CalculateX(rayCastHit.point);
        float posY = CalculateY(rayCastHit.point);
        Vector2 limitedPos = LimitToRadius(new Vector2(posX, posY));
        posX = m_UseUnclampedXMovement ? posX : limitedPos.x;
        posY = m_UseUnclampedYMovement ? posY : limitedPos.y;

        if (m_IsVisible)
        {
            // Eases the arrow at up to 600 units per second.
            m_ArrowContainer.transform.position = Vector3.MoveTowards(m_ArrowContainer.transform.position, new Vector3(posX, posY, m_ZPosition), ARROW_SPEED * Time.deltaTime);
        }
        else
        {
            m_ArrowContainer.transform.position = new Vector3(posX, posY, m_ZPosition);
        }

        // Vector3.Angle only returns 0 to 180, so the sign comes from whether the target is below
        // the arrow, which gives a full signed heading about z.
        float angle = Vector3.Angle(Vector3.right, (m_TargetPosition - m_ArrowContainer.transform.position).normalized);

        if (m_TargetPosition.y < m_ArrowContainer.transform.position.y)
        {
            angle *= -1f;
        }

        if (m_IsVisible)
        {
            m_ArrowContainer.transform.rotation = Quaternion.RotateTowards(m_ArrowContainer.transform.rotation, Quaternion.Euler(new Vector3(0, 0, angle)), ARROW_ROTATION_SPEED * Time.deltaTime);
        }
        else
        {
            m_ArrowContainer.transform.eulerAngles = new Vector3(0, 0, angle);
        }
    }

    protected virtual void OnRaycastMiss()
    {
        // While the pointing animation runs, the arrow is not moved here but is still rotated.
        if (!m_IsPlayingAnimation)
        {
            // Near means within 5 units of the hover point above or below the target.
            if (IsNearTarget())
            {
                PlayAnimation();
            }
            else if (m_IsVisible)
            {
                m_ArrowContainer.transform.position = Vector3.MoveTowards(m_ArrowContainer.transform.position, new Vector3(m_TargetPosition.x, m_TargetPosition.y + OrientationSign() * m_HeightOntoTarget, m_ZPosition), ARROW_SPEED * Time.deltaTime);
            }
            else
            {
                m_ArrowContainer.transform.position = new Vector3(m_TargetPosition.x, m_TargetPosition.y + OrientationSign() * m_HeightOntoTarget, m_ZPosition);
            }
        }

        if (m_IsVisible)
        {
            // Turns at up to 250 degrees per second toward the fixed up or down angle.
            m_ArrowContainer.transform.rotation = Quaternion.RotateTowards(m_ArrowContainer.transform.rotation, Quaternion.Euler(new Vector3(0, 0, m_Angle)), ARROW_ROTATION_SPEED * Time.deltaTime);
        }
        else
        {
            m_ArrowContainer.transform.eulerAngles = new Vector3(0, 0, m_Angle);
        }
    }

    protected virtual void PlayAnimation()
    {
        // If there is no Animation, the flag stays false and the arrow keeps easing onto its hover
        // point.
        if (m_Animation != null && !m_Animation.IsPlaying(ARROW_POINTING_ANIMATION_NAME))
        {
            m_IsPlayingAnimation = true;
            m_Animation.Play(ARROW_POINTING_ANIMATION_NAME);
        }

        if (m_PulseHint != null)
        {
            m_PulseHint.enabled = false;
            m_PulseHint.StopHint();
        }
    }

    protected virtual void StopAnimation()
    {
        // Cleared even when the animation has already stopped by itself or with its container.
        m_IsPlayingAnimation = false;
        if (m_Animation != null && m_Animation.IsPlaying(ARROW_POINTING_ANIMATION_NAME))
        {
            m_Animation.Stop();
            // Puts this object back at its parent's origin once the clip is stopped.
            transform.localPosition = Vector3.zero;
        }

        // The hint is restarted only while it is disabled, which is how PlayAnimation leaves it.
        if (m_PulseHint != null && !m_PulseHint.enabled)
        {
            m_PulseHint.enabled = true;
            m_PulseHint.StartHint();
        }
    }

    protected virtual void SetIconRotation()
    {
        if (m_MiniGameIcon != null)
        {
            // Sets the world rotation directly, so the icon keeps a fixed orientation plus the
            // offset whatever the container's rotation.
            m_MiniGameIcon.transform.eulerAngles = Vector3.zero + m_IconEulerAngleOffset;
        }
    }

    protected virtual bool IsNearTarget()
    {
        return Vector3.Distance(m_ArrowContainer.transform.position, new Vector3(m_TargetPosition.x, m_TargetPosition.y + OrientationSign() * m_HeightOntoTarget, m_ZPosition)) <= 5f;
    }

    protected virtual float CalculateX(Vector3 hitPoint)
    {
        float orthographicSize = m_GameCamera.orthographicSize;
        float horzExtent = orthographicSize * Screen.width / Screen.height;

        float negXCameraEdge = m_GameCamera.transform.position.x - horzExtent;
        float posXCameraEdge = m_GameCamera.transform.position.x + horzExtent;

        float centerCameraPosX = m_GameCamera.transform.position.x;

        if (hitPoint.x >= centerCameraPosX)
        {
            // The pull grows with distance from the center; e.g. with center x 0 and half width
            // 960, a hit at x 960 gives 960 - 130 = 830, and a hit at x 480 gives 480 - 65 = 415.
            return hitPoint.x - EDGE_THRESHOLD * ((hitPoint.x - centerCameraPosX) / (posXCameraEdge - centerCameraPosX));
        }
        else
        {
            return hitPoint.x + EDGE_THRESHOLD * ((centerCameraPosX - hitPoint.x) / (centerCameraPosX - negXCameraEdge));
        }
    }

    protected virtual float CalculateY(Vector3 hitPoint)
    {
        float orthographicSize = m_GameCamera.orthographicSize;

        float negYCameraEdge = m_GameCamera.transform.position.y - orthographicSize;
        float posYCameraEdge = m_GameCamera.transform.position.y + orthographicSize;

        float centerCameraPosY = m_GameCamera.transform.position.y;

        if (hitPoint.y >= centerCameraPosY)
        {
            // The same scaling applies to the half height, so a hit on the center line gets no
            // vertical pull.
            return hitPoint.y - EDGE_THRESHOLD * ((hitPoint.y - centerCameraPosY) / (posYCameraEdge - centerCameraPosY));
        }
        else
        {
            return hitPoint.y + EDGE_THRESHOLD * ((centerCameraPosY - hitPoint.y) / (centerCameraPosY - negYCameraEdge));
        }
    }

    protected virtual Vector2 LimitToRadius(Vector2 unlimitedPosition)
    {
        var centerCamera = new Vector2(m_GameCamera.transform.position.x, m_GameCamera.transform.position.y);
        // Vector2.Angle is unsigned, from 0 to 180, so the cosine gives x directly and the sign of
        // the sine is chosen from which side of the center the point lies on.
        float angle = Vector2.Angle(Vector2.right, unlimitedPosition - centerCamera);
        float deltaX = 0f;
        float deltaY = 0f;

        // E.g. a point straight right of the center gives angle 0 and center + (250, 0); a point
        // straight below gives angle 90 and center + (0, -250).
        deltaX = centerCamera.x + RADIUS * Mathf.Cos((angle * Mathf.PI) / 180f);

        if (unlimitedPosition.y >= centerCamera.y)
        {
            deltaY = centerCamera.y + RADIUS * Mathf.Sin((angle * Mathf.PI) / 180f);
        }
        else
        {
            deltaY = centerCamera.y - RADIUS * Mathf.Sin((angle * Mathf.PI) / 180f);
        }

        return new Vector2(deltaX, deltaY);
    }

    protected virtual float OrientationSign()
    {
        // Multiplies every vertical offset: +1 places the arrow above the target, -1 below it.
        return m_SetAboveTarget ? 1f : -1f;
    }
}
