using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The TouchManager's door to an ITouchable (a minigame controller, a slider). A touch that begins
/// while the component is active and enabled is offered to the touchable; if it takes it, the
/// finger is claimed and its moves and end go to the same touchable, even once disabled.
/// </summary>
public class TouchableComponent : MonoBehaviour, ITouchHandler
{
    public List<int> m_claimedTouches = new List<int>();
    public bool m_HandleMultipleTouch = false;

    public ITouchable Touchable { get; set; }

    public GameObject Owner { get { return gameObject; } }

    public TouchableComponent getTouchHandler()
    {
        return this;
    }

    public bool FingerBegin(TouchEvent evt)
    {
        if (Touchable == null || !isActiveAndEnabled || (!m_HandleMultipleTouch && m_claimedTouches.Count > 0))
        {
            return false;
        }

        if (!Touchable.OnTouchBegan(evt))
        {
            return false;
        }

        m_claimedTouches.Add(evt.fingerId);
        return true;
    }

    public void FingerMove(TouchEvent evt)
    {
        if (m_claimedTouches.Contains(evt.fingerId))
        {
            Touchable.OnTouchMoved(evt);
        }
    }

    public void FingerEnd(TouchEvent evt)
    {
        if (m_claimedTouches.Remove(evt.fingerId))
        {
            Touchable.OnTouchEnded(evt);
        }
    }

    public void FingerCancel(TouchEvent evt)
    {
        FingerEnd(evt);
    }
}
