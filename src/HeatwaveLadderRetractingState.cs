/*
 * Pulls the ladder back in on every update and keeps the camera on any human the ladder carries. A
 * new touch goes back to extending only when no human is on the ladder, and a finished ladder
 * movement returns to idle.
 */
using UnityEngine;

public class HeatwaveLadderRetractingState : HeatwaveLadderState
{
    public HeatwaveLadderRetractingState()
    : base()
    {
    }

    public override void OnTouchBegan(TouchEvent evt) {
        base.OnTouchBegan(evt);
        if (!m_HeatwaveLadderContext.DoesLadderContainHuman()) {
            m_NextStateID = eHeatwaveLadderStateId.MOVING_STATE;
            m_IsDone = true;
        }
    }

    public override void UpdateState() {
        base.UpdateState();
        m_HeatwaveLadderContext.RetractLadder();
        // The same check as in OnTouchBegan. Here its result also chooses which human the camera
        // follows.
        HumanContext __topLadderHuman = m_HeatwaveLadderContext.DoesLadderContainHuman();
        if (__topLadderHuman != null) {
            (MinigameController.Instance as LadderController).SetCameraOnHuman(__topLadderHuman);
        }
    }

    public override void OnLadderMovementCompleted() {
        base.OnLadderMovementCompleted();
        m_NextStateID = eHeatwaveLadderStateId.IDLE_STATE;
        m_IsDone = true;
    }
}
