/*
 * Resting state of the ladder truck. Any touch start or drag ends it and asks for the moving
 * state, and coming back here from retracting restarts the first-time hint timer.
 */
using UnityEngine;

public class HeatwaveLadderIdleState : HeatwaveLadderState
{
    public HeatwaveLadderIdleState()
    : base()
    {
    }

    public override void OnBegin() {
        base.OnBegin();
        // The timer restarts only after a retract, so entering idle from the intro or the outro
        // leaves it alone.
        if (m_HeatwaveLadderContext.PreviousStateId == eHeatwaveLadderStateId.RETRACTING_STATE) {
            (MinigameController.Instance as LadderController).StartFTUXHinitTimer();
        }
    }

    public override void OnTouchBegan(TouchEvent evt) {
        base.OnTouchBegan(evt);
        m_NextStateID = eHeatwaveLadderStateId.MOVING_STATE;
        m_IsDone = true;
    }

    public override void OnTouchMoved(TouchEvent evt) {
        base.OnTouchMoved(evt);
        m_NextStateID = eHeatwaveLadderStateId.MOVING_STATE;
        m_IsDone = true;
    }
}
