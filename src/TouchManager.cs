using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns the engine's touches (or the mouse, when there is no touch) into calls on the objects
/// they reach. A new touch goes to the first of these that claims it, and the rest of that touch
/// goes to the same object:
/// 1. the registered touch handlers (blockers), latest first;
/// 2. the objects under the touch: each camera, from the highest depth down, casts a ray through
///    the touch point, and the colliders it hits, nearest first, offer the IButton of their object
///    or of its parents, and the ITouchHandler and ITappable of their own object;
/// 3. the enabled touch handlers of the loaded scenes whose object has no collider (a minigame's
///    or a slider's TouchableComponent), which take touches anywhere on the screen.
/// A button claims a touch when OnButtonDown returns true; it fires when the touch ends over it.
/// Nothing in the scene of a view that an overlay covers (FlowManager.IsCovered) takes a touch, as
/// the overlay's full-screen background takes it on the device.
/// </summary>
public class TouchManager : SingletonComponent<TouchManager>
{
    private const int MOUSE_FINGER_ID = -1;

    private bool m_IsHandlingTouches = true;
    private List<ITouchHandler> m_TouchHandlers = new List<ITouchHandler>();
    private Dictionary<int, object> m_TouchOwners = new Dictionary<int, object>();
    private Vector3 m_LastMousePosition;

    public bool IsHandlingTouches
    {
        get { return m_IsHandlingTouches; }
        set { m_IsHandlingTouches = value; }
    }

    private static bool IsFlowBusy
    {
        get { return !FlowManager.IsInstanceNull && FlowManager.Instance.IsBusy; }
    }

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    private static void CreateInstance()
    {
        PrewarmInstance();
    }

    /// <summary>
    /// The handler is offered each new touch before anything else, until it is unregistered.
    /// </summary>
    public void RegisterTouchHandler(ITouchHandler handler)
    {
        UnregisterTouchHandler(handler);
        m_TouchHandlers.Insert(0, handler);
    }

    public void UnregisterTouchHandler(ITouchHandler handler)
    {
        m_TouchHandlers.Remove(handler);

        foreach (int fingerId in new List<int>(m_TouchOwners.Keys))
        {
            if (m_TouchOwners[fingerId] == handler)
            {
                m_TouchOwners.Remove(fingerId);
            }
        }
    }

    /// <summary>
    /// Every touch in progress is cancelled on its owner; the rest of those touches is ignored.
    /// </summary>
    public void CancelAllTouches()
    {
        List<int> fingerIds = new List<int>(m_TouchOwners.Keys);

        foreach (int fingerId in fingerIds)
        {
            CancelTouch(fingerId, new TouchEvent { fingerId = fingerId, phase = TouchPhase.Canceled });
        }
    }

    /// <summary>
    /// Presses the button of the target as a tap on it would: not while touches are off or a
    /// blocker takes the touch, and only when its OnButtonDown accepts. True when it fired.
    /// </summary>
    public bool Press(GameObject target)
    {
        IButton button = target != null ? target.GetComponent<IButton>() : null;
        Behaviour behaviour = button as Behaviour;
        TouchEvent evt = new TouchEvent { fingerId = MOUSE_FINGER_ID, tapCount = 1, phase = TouchPhase.Began };

        if (!m_IsHandlingTouches || IsFlowBusy || button == null || (behaviour != null && !behaviour.isActiveAndEnabled) || IsCovered(button))
        {
            return false;
        }

        foreach (ITouchHandler handler in m_TouchHandlers)
        {
            if (IsAlive(handler) && !IsCovered(handler) && handler.FingerBegin(evt))
            {
                evt.phase = TouchPhase.Ended;
                handler.FingerEnd(evt);
                return false;
            }
        }

        if (!button.OnButtonDown())
        {
            return false;
        }

        button.OnButtonUp();
        button.OnButtonFire();
        return true;
    }

    private void Update()
    {
        if (!m_IsHandlingTouches || IsFlowBusy)
        {
            return;
        }

        Touch[] touches = Input.touches;

        if (touches.Length > 0)
        {
            foreach (Touch touch in touches)
            {
                HandleTouch(new TouchEvent
                {
                    fingerId = touch.fingerId,
                    position = touch.position,
                    deltaPosition = touch.deltaPosition,
                    deltaTime = touch.deltaTime,
                    tapCount = touch.tapCount,
                    phase = touch.phase
                });
            }
        }
        else if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
        {
            TouchPhase phase = Input.GetMouseButtonDown(0) ? TouchPhase.Began
                : Input.GetMouseButtonUp(0) ? TouchPhase.Ended
                : Input.mousePosition != m_LastMousePosition ? TouchPhase.Moved : TouchPhase.Stationary;

            HandleTouch(new TouchEvent
            {
                fingerId = MOUSE_FINGER_ID,
                position = Input.mousePosition,
                deltaPosition = phase == TouchPhase.Began ? Vector2.zero : (Vector2)(Input.mousePosition - m_LastMousePosition),
                deltaTime = Time.unscaledDeltaTime,
                tapCount = 1,
                phase = phase
            });
        }

        m_LastMousePosition = Input.mousePosition;
    }

    private void HandleTouch(TouchEvent evt)
    {
        switch (evt.phase)
        {
            case TouchPhase.Began:
                BeginTouch(evt);
                break;

            case TouchPhase.Moved:
                MoveTouch(evt);
                break;

            case TouchPhase.Ended:
                EndTouch(evt);
                break;

            case TouchPhase.Canceled:
                CancelTouch(evt.fingerId, evt);
                break;
        }
    }

    private void BeginTouch(TouchEvent evt)
    {
        if (m_TouchOwners.ContainsKey(evt.fingerId))
        {
            CancelTouch(evt.fingerId, evt);
        }

        m_TouchHandlers.RemoveAll(handler => !IsAlive(handler));
        List<object> candidates = new List<object>(m_TouchHandlers);
        candidates.AddRange(GetReceiversAt(evt.position));

        foreach (MonoBehaviour behaviour in FindObjectsOfType<MonoBehaviour>())
        {
            if (behaviour is ITouchHandler && behaviour.isActiveAndEnabled && behaviour.GetComponent<Collider>() == null && !candidates.Contains(behaviour))
            {
                candidates.Add(behaviour);
            }
        }

        foreach (object candidate in candidates)
        {
            if (IsAlive(candidate) && !IsCovered(candidate) && Claim(candidate, evt))
            {
                m_TouchOwners[evt.fingerId] = candidate;
                return;
            }
        }
    }

    private bool Claim(object receiver, TouchEvent evt)
    {
        if (receiver is IButton)
        {
            return (receiver as IButton).OnButtonDown();
        }

        if (receiver is ITouchHandler)
        {
            return (receiver as ITouchHandler).FingerBegin(evt);
        }

        return receiver is ITappable;
    }

    private void MoveTouch(TouchEvent evt)
    {
        object owner;
        if (!m_TouchOwners.TryGetValue(evt.fingerId, out owner) || !IsAlive(owner))
        {
            return;
        }

        if (owner is ITouchHandler)
        {
            (owner as ITouchHandler).FingerMove(evt);
        }
    }

    private void EndTouch(TouchEvent evt)
    {
        object owner;
        if (!m_TouchOwners.TryGetValue(evt.fingerId, out owner))
        {
            return;
        }

        m_TouchOwners.Remove(evt.fingerId);

        if (!IsAlive(owner))
        {
            return;
        }

        if (owner is IButton)
        {
            IButton button = owner as IButton;

            if (GetReceiversAt(evt.position).Contains(owner))
            {
                button.OnButtonUp();
                button.OnButtonFire();
            }
            else
            {
                button.OnButtonCancel();
            }
        }
        else if (owner is ITouchHandler)
        {
            (owner as ITouchHandler).FingerEnd(evt);
        }
        else if (owner is ITappable && GetReceiversAt(evt.position).Contains(owner))
        {
            (owner as ITappable).OnTapped(evt);
        }
    }

    private void CancelTouch(int fingerId, TouchEvent evt)
    {
        object owner;
        if (!m_TouchOwners.TryGetValue(fingerId, out owner))
        {
            return;
        }

        m_TouchOwners.Remove(fingerId);

        if (!IsAlive(owner))
        {
            return;
        }

        if (owner is IButton)
        {
            (owner as IButton).OnButtonCancel();
        }
        else if (owner is ITouchHandler)
        {
            (owner as ITouchHandler).FingerCancel(evt);
        }
    }

    private static List<object> GetReceiversAt(Vector2 screenPosition)
    {
        List<object> receivers = new List<object>();
        Camera[] cameras = Camera.allCameras;

        for (int i = cameras.Length - 1; i >= 0; i--)
        {
            Camera cam = cameras[i];
            RaycastHit[] hits = Physics.RaycastAll(cam.ScreenPointToRay(screenPosition), cam.farClipPlane, cam.cullingMask);

            foreach (RaycastHit hit in hits)
            {
                foreach (MonoBehaviour behaviour in hit.collider.GetComponentsInParent<MonoBehaviour>())
                {
                    bool isOwnObject = behaviour.gameObject == hit.collider.gameObject;

                    if (behaviour.isActiveAndEnabled && !receivers.Contains(behaviour)
                        && (behaviour is IButton || (isOwnObject && (behaviour is ITouchHandler || behaviour is ITappable))))
                    {
                        receivers.Add(behaviour);
                    }
                }
            }
        }

        return receivers;
    }

    private static bool IsCovered(object receiver)
    {
        Component component = receiver as Component;
        return component != null && !FlowManager.IsInstanceNull && FlowManager.Instance.IsCovered(component.gameObject.scene);
    }

    private static bool IsAlive(object receiver)
    {
        Object unityObject = receiver as Object;
        return !(receiver is Object) || unityObject != null;
    }
}
