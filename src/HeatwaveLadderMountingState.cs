/*
 * Hands control to the human chosen by the moving state. It puts that human into its mounting
 * state and waits for the mounted callback, then reports the human to the ladder controller and
 * moves to retracting.
 */
using UnityEngine;

public class HeatwaveLadderMountingState : HeatwaveLadderState
{
    protected HumanContext m_MountedHuman;
    public HeatwaveLadderMountingState()
    : base()
    {
    }

    public HumanContext MountedHuman {
        get {
            return m_MountedHuman;
        }
        set {
            m_MountedHuman = value;
        }
    }

    public override void OnBegin() {
        base.OnBegin();
        m_MountedHuman.m_OnMountedDelegate = OnMountingCompleted;
        m_MountedHuman.SetCurrentState(eHumanStateId.MOUNTING_STATE);
    }

    public virtual void OnMountingCompleted() {
        // Clearing the delegate stops a later mount on that human from calling back into this
        // state.
        m_MountedHuman.m_OnMountedDelegate = null;
        (MinigameController.Instance as LadderController).OnMountedCompleted(m_MountedHuman);
        m_NextStateID = eHeatwaveLadderStateId.RETRACTING_STATE;
        m_IsDone = true;
    }
}
