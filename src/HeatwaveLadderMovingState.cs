/*
 * Extends the ladder while the player drags. Each touch move stores the touch position, converted
 * to world space, on the context, and each update calls ExtractLadder. Lifting the finger switches
 * to retracting. If a ladder movement finishes with the top ladder over a human, that human is
 * stored on the mounting state and the state switches to mounting instead.
 */
using UnityEngine;

public class HeatwaveLadderMovingState : HeatwaveLadderState
{
    private Camera m_Camera;
    public HeatwaveLadderMovingState()
    : base()
    {
    }

    public override void OnBegin() {
        base.OnBegin();
        // The camera is cached on begin because OnTouchMoved uses it to convert screen positions
        // on every move.
        m_Camera = MiniGameCameraHandler.MainCamera;
    }

    public override void OnTouchMoved(TouchEvent evt) {
        base.OnTouchMoved(evt);
        m_HeatwaveLadderContext.TouchedWorldPosition = m_Camera.ScreenToWorldPoint(evt.position);
        if ((MinigameController.Instance as LadderController).Hint != null)
        {
            (MinigameController.Instance as LadderController).Hint.UpdateScreenCenterPosition();
        }
    }

    public override void OnTouchEnded(TouchEvent evt) {
        base.OnTouchEnded(evt);
        m_NextStateID = eHeatwaveLadderStateId.RETRACTING_STATE;
        m_IsDone = true;
    }

    public override void UpdateState() {
        base.UpdateState();
        m_HeatwaveLadderContext.ExtractLadder();
    }

    public override void OnLadderMovementCompleted() {
        base.OnLadderMovementCompleted();
        // A null result means no human is under the top ladder, so the state keeps running.
        HumanContext __hc = (MinigameController.Instance as LadderController).HumanController.IsOverHuman(m_HeatwaveLadderContext.GetTopLadder());
        if (__hc != null) {
            HeatwaveLadderMountingState __state = m_HeatwaveLadderContext.GetState(eHeatwaveLadderStateId.MOUNTING_STATE) as HeatwaveLadderMountingState;
            __state.MountedHuman = __hc;
            m_NextStateID = eHeatwaveLadderStateId.MOUNTING_STATE;
            m_IsDone = true;
        }
    }
}
