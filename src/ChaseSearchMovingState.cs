/*
 * Moves the searchlight with the finger. Each move converts the touch to world space with the main
 * camera, passes it through the context's clamping setter, moves the light and updates the arm,
 * and checks the shine on every frame. Lifting the finger returns to idle; a fully shone human
 * hands over to rescuing.
 */
using UnityEngine;
using static TypeSafeEnum;

public class ChaseSearchMovingState : ChaseSearchState
{
    private Camera m_Camera;
    private TouchEvent m_LastTouch;
    /// <summary>
    /// True only until the first move this state object handles; it is not reset in OnBegin.
    /// </summary>
    bool m_FirstTouch = true;

    public override void OnBegin()
    {
        base.OnBegin();

        // Fetched again on each entry into the state.
        m_Camera = MiniGameCameraHandler.MainCamera;
    }

    public override void UpdateState()
    {
        base.UpdateState();

        m_ChaseSearchContext.OnLightShining();
    }

    public override void OnTouchMoved(TouchEvent evt)
    {
        base.OnTouchMoved(evt);

        // The result's z is discarded by the setter, which uses the context's own z.
        m_ChaseSearchContext.TouchedWorldPosition = m_Camera.ScreenToWorldPoint(evt.position);
        m_ChaseSearchContext.MoveLight();
        m_ChaseSearchContext.ArmController.UpdateAnimation(evt);

        // Prevent spamming on PC
        if (m_FirstTouch == true || Vector3.Distance(m_LastTouch.position, evt.position) > 2f)
        {         
            // Example: last touch at (100,100) and current at (101,101) are about 1.41 apart, so
            // the camera is not moved on this event.
            m_ChaseSearchContext.MoveCamera();
        }

        m_LastTouch = evt;
        m_FirstTouch = false;
    }

    public override void OnTouchEnded(TouchEvent evt)
    {
        base.OnTouchEnded(evt);

        // Lifting the finger hands control back to idle, which waits one second and then animates
        // the light on its own.
        m_NextStateID = eChaseSearchStateId.IDLE_STATE;
        m_IsDone = true;
    }

    public override void OnHumanShineCompleted(HumanContext humanContext)
    {
        base.OnHumanShineCompleted(humanContext);

        ChaseSearchRescuingState rescuingState = m_ChaseSearchContext.GetState(eChaseSearchStateId.RESCUING_STATE) as ChaseSearchRescuingState;
        rescuingState.HumanContext = humanContext;

        m_NextStateID = eChaseSearchStateId.RESCUING_STATE;
        m_IsDone = true;
    }
}
