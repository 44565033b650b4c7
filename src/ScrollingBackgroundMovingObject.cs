using UnityEngine;
using System;

/// <summary>
/// Scrolling background moving object.
/// Derive from this class if you want to implement a simple moving object
/// that listen to its end anchor position to consider its lifetime expired
/// and its begin anchor position to consider it has entered the screen.
/// </summary>
public class ScrollingBackgroundMovingObject : MonoBehaviour
{
    /// <summary>
    /// OnOutOfScreenAction.
    /// </summary>
    public Action<ScrollingBackgroundMovingObject> m_OnOutOfScreen;
    /// <summary>
    /// OnScreenAction
    /// </summary>
    public Action<ScrollingBackgroundMovingObject> m_OnScreen;

    /// <summary>
    /// The use sequence controller base speed, if is TRUE the moving object 
    /// will automatically update its BaseSpeed from the sequence controller
    /// if the sequence controller instance is valid.
    /// </summary>
    [SerializeField]
    protected bool m_UseSequenceControllerBaseSpeed = false;

    [SerializeField]
    protected float m_BaseSpeed = 100.0f;
    [SerializeField]
    protected float m_SpeedMultiplier = 1.0f;
    [SerializeField]
    protected bool m_AutoUpdateSpeedMultiplier = true;

    protected float m_RightScreenEdge;
    protected float m_LeftScreenEdge;

    [SerializeField]
    protected Transform m_BeginAnchor;
    [SerializeField]
    protected Transform m_EndAnchor;

    /// <summary>
    /// Stays false until Init with moveOnInit or StartMovement. Update does nothing while it is
    /// false.
    /// </summary>
    protected bool m_Move = false;

    /// <summary>
    /// Gets the speed multiplied by the base speed.
    /// </summary>
    /// <value>The speed.</value>
    public float MovementSpeed { get { return m_BaseSpeed * m_SpeedMultiplier; } }

    /// <summary>
    /// Gets the base speed.
    /// </summary>
    /// <value>The base speed.</value>
    public float BaseSpeed { get { return m_BaseSpeed; } set { m_BaseSpeed = value; } }

    /// <summary>
    /// Gets the speed multiplier.
    /// </summary>
    /// <value>The speed multiplier.</value>
    public float SpeedMultiplier { get { return m_SpeedMultiplier; } set { m_SpeedMultiplier = value; } }

    /// <summary>
    /// Gets the width of the moving object, calculated as the distance between end and begin anchors.
    /// </summary>
    /// <value>The width.</value>
    public float Width
    {
        // Width is positive only when the end anchor lies to the right of the begin anchor.
        get { return m_EndAnchor.position.x - m_BeginAnchor.position.x; }
    }

    protected virtual void Update()
    {
        // Checked first, so while paused there is no movement, speed sync or screen callback.
        if(PauseManager.Instance.IsPaused)
        {
            return;
        }

        if (m_Move)
        {
            // When this is enabled, the base speed is overwritten every frame, so values set
            // through BaseSpeed do not last.
            if (m_UseSequenceControllerBaseSpeed && !SequenceController.IsInstanceNull)
            {
                m_BaseSpeed = SequenceController.Instance.BaseSpeed;
            }

            // The position is moved before the check, so callbacks see this frame's position.
            UpdatePosition();

            CheckObjectPosition();
        }
    }

    /// <summary>
    /// Clears the screen callbacks.
    /// </summary>
    void OnDestroy()
    {
        // Dropping the delegates releases the listeners held by this object.
        m_OnOutOfScreen = null;
        m_OnScreen = null;
    }

    /// <param name="rightScreenEdge">Right screen edge in world coordinates</param>
    /// <param name="leftScreenEdge">Left screen edge in world coordinates</param>
    /// <param name="speedMultiplier">Speed multiplier. NOTE: If auto update speed mult is true you
    /// can actually send base speed on this parameter.</param>
    /// <param name="moveOnInit">Start moving when the moving object is initialized</param>
    public virtual void Init(float rightScreenEdge, float leftScreenEdge, float speedMultiplier, bool moveOnInit = true)
    {
        m_RightScreenEdge = rightScreenEdge;
        m_LeftScreenEdge = leftScreenEdge;
        m_Move = moveOnInit;

        // With auto update off, the passed multiplier is ignored and the serialized one is kept.
        if (m_AutoUpdateSpeedMultiplier)
        {
            m_SpeedMultiplier = speedMultiplier;
        }
    }

    /// <param name="newSpeedMultiplier">New speed multiplier.</param>
    public virtual void OnSpeedMultiplierChanged(float newSpeedMultiplier)
    {
        if (m_AutoUpdateSpeedMultiplier)
        {
            m_SpeedMultiplier = newSpeedMultiplier;
        }
    }

    public virtual void StartMovement()
    {
        m_Move = true;
    }

    public virtual void StopMovement()
    {
        m_Move = false;
    }

    protected virtual void UpdatePosition()
    {
    }

    /// <summary>
    /// Runs every frame while moving. Both callbacks repeat on each frame their condition holds,
    /// not just once.
    /// </summary>
    protected virtual void CheckObjectPosition()
    {
        // Relay on begin anchor
        if (m_BeginAnchor.transform.position.x <= m_RightScreenEdge)
        {
            OnScreen();

            if (m_OnScreen != null)
            {
                m_OnScreen(this);
            }
        }
        // Relay on end anchor
        if (m_EndAnchor.transform.position.x < m_LeftScreenEdge)
        {
            // Strict test: the object counts as out only once its end anchor is fully past the
            // left edge.
            OnOutOfScreen();
        }
    }

    protected virtual void OnScreen()
    {
    }

    /// <summary>
    /// Overrides must call the base method, or m_OnOutOfScreen never fires.
    /// </summary>
    protected virtual void OnOutOfScreen()
    {
        if (m_OnOutOfScreen != null)
        {
            m_OnOutOfScreen(this);
        }
    }
}
