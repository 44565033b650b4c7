/*
 * Handles touches for one list item. It tracks the first finger reported to it and counts a move
 * across the scroll axis beyond the tolerance as a drag. While dragging, the item follows the
 * finger in world space. Ending the touch destroys the item or puts it back.
 */
using UnityEngine;

/// <summary>
/// Holds an entry of a draggable list. A touch that moves farther than m_DragDeltaTolerance across
/// the scroll axis drags the holder; once released it is destroyed (m_AutoDestroy) or goes back.
/// Without m_HandleTouchesOutOfBounds, a touch that leaves the holder before dragging is let go.
/// </summary>
public class DraggableItemContainer : MonoBehaviour, ITouchHandler
{
    /// <summary>
    /// Marks that no finger is held; int.MinValue is taken never to be a real finger id.
    /// </summary>
    private const int NO_FINGER = int.MinValue;

    public bool m_IsVertical = true;
    public Vector2 m_DragDeltaTolerance = new Vector2(30, 30);
    public bool m_AutoDestroy = true;
    public bool m_HandleTouchesOutOfBounds = true;

    private int m_FingerId = NO_FINGER;
    private Vector2 m_TouchStart;
    private Vector3 m_StartPosition;
    private bool m_IsDragging;

    public DraggableScrollItemController ScrollController { get; set; }
    public DraggableItemContainerManager ItemContainersManager { get; set; }
    public int TouchPriority { get; set; }
    public bool HandleMultipleTouch { get; set; }

    public GameObject Owner
    {
        get { return gameObject; }
    }

    public bool FingerBegin(TouchEvent evt)
    {
        if (m_FingerId != NO_FINGER)
        {
            // A second finger is accepted or refused by HandleMultipleTouch but is never tracked.
            return HandleMultipleTouch;
        }

        m_FingerId = evt.fingerId;
        m_TouchStart = evt.position;
        m_StartPosition = transform.position;
        m_IsDragging = false;
        return true;
    }

    public void FingerMove(TouchEvent evt)
    {
        if (evt.fingerId != m_FingerId)
        {
            return;
        }

        Camera camera = Camera.main;
        Vector3 point = camera.ScreenToWorldPoint(evt.position);
        Vector2 delta = evt.position - m_TouchStart;
        if (!m_IsDragging)
        {
            if (!m_HandleTouchesOutOfBounds && !GetComponent<Collider>().bounds.Contains(new Vector3(point.x, point.y, transform.position.z)))
            {
                FingerCancel(evt);
                return;
            }
            // Vertical lists drag sideways: with tolerance 30, a move of 31 pixels in x starts a
            // drag, while movement in y does not count.
            m_IsDragging = m_IsVertical ? Mathf.Abs(delta.x) > m_DragDeltaTolerance.x : Mathf.Abs(delta.y) > m_DragDeltaTolerance.y;
        }

        if (m_IsDragging)
        {
            // Adding the finger's world offset since the touch began keeps the item's grip point
            // under the finger instead of jumping its centre to it.
            transform.position = m_StartPosition + point - camera.ScreenToWorldPoint(m_TouchStart);
        }
    }

    public void FingerEnd(TouchEvent evt)
    {
        if (evt.fingerId != m_FingerId)
        {
            return;
        }

        if (m_IsDragging && m_AutoDestroy)
        {
            // Cleared before Destroy, which acts at the end of the frame, so later events for this
            // finger are ignored.
            m_FingerId = NO_FINGER;
            Destroy(gameObject);
        }
        else
        {
            FingerCancel(evt);
        }
    }

    public void FingerCancel(TouchEvent evt)
    {
        if (evt.fingerId == m_FingerId)
        {
            m_FingerId = NO_FINGER;
            m_IsDragging = false;
            transform.position = m_StartPosition;
        }
    }
}
