/*
 * Lift minigame outro. It clears Cody's queue and plays the all-rescued lines, or for a morbot
 * disaster a single payoff line. It is done only when Cody is silent, the queue is empty and the
 * helicopter is idle.
 */
using UnityEngine;

public class LiftOutroState : MinigameOutroState {
	private HelicopterContext m_HelicopterContext;

	public override void OnBegin()
	{
		base.OnBegin ();
		m_HelicopterContext = (m_MinigameContext.MinigameController as LiftController).HelicopterContext;
		CodyController.Instance.ClearQueue();
		if (Singleton<MissionManager>.Instance.CurrentDisaster != GameEnums.eDisasterType.MORBOTS)
		{
			CodyController.Instance.Play(CodyVOs.ALL_CIVILIANS_RESCUED_VOS, CodyController.eAnimationType.Idle, false, true);
		}
        else
        {
            CodyController.Instance.Play(new CodyController.sCodyVOData("PAYOFF_MG_BL_01"), CodyController.eAnimationType.Idle, false, true);
        }
    }

	public override void UpdateState()
	{
		base.UpdateState ();
		// All three conditions must hold in the same frame.
		m_IsDone = !CodyController.Instance.IsCodyTalking && CodyController.Instance.IsQueueEmpty && m_HelicopterContext.CurrentState.StateId == eHelicopterStateId.IDLE_STATE;
	}
}
