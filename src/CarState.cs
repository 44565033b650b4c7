using UnityEngine;
/// <summary>
/// Custom state for car just use to help the car to discern when a car state has been completed
/// </summary>
public class CarState : State {
    [TypeSafeEnum(typeof(eCarStateId))]
    public string m_CarStateId;

    protected CarContext m_CarContext;

    protected virtual void Awake() {
        // Copied in Awake so the state id is set before the context looks states up.
        StateId = m_CarStateId;
    }

    /// <summary>
    /// On swipe up.
    /// </summary>
    public virtual void OnSwipeUp()
    {}

    /// <summary>
    /// On swipe down.
    /// </summary>
    public virtual void OnSwipeDown()
    {}

    /// <summary>
    /// Init the assgined context
    /// </summary>
    /// <param name="context"></param>
    public override void AssignContext(Context context)
    {
        base.AssignContext(context);

        if (context is CarContext)
        {
            // m_CarContext stays null when the context is not a CarContext.
            m_CarContext = m_CurrentContext as CarContext;
        }
    }
}
