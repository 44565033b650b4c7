/*
 * Lift minigame intro. It plays an optional intro voice line and is done once the helicopter's
 * current state is idle.
 */
using UnityEngine;

public class LiftIntroState : MinigameIntroState {
    [SerializeField]
    protected string m_IntroVo;

    public override void OnBegin()
    {
        base.OnBegin();
        if(m_IntroVo != null)
        {
            VOController.Instance.PlayVO(new VOController.sVOInfo(m_IntroVo), null);
        }
    }

    public override void UpdateState()
    {
        // The flag is recomputed each frame and not latched.
        m_IsDone = (m_MinigameContext.MinigameController as LiftController).HelicopterContext.CurrentState.StateId == eHelicopterStateId.IDLE_STATE;

        base.UpdateState();
    }
}
