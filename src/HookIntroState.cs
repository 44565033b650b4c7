using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hook minigame intro: plays the intro VO and ends when the blade hook settles.
/// </summary>
public class HookIntroState : MinigameIntroState
{
    #region Variables
    [SerializeField]
    protected List<string> m_IntroVo = new List<string>();
    #endregion

    #region MinigameIntroState implementation
    public override void OnBegin()
    {
		// Call base method
		base.OnBegin();

        // Play intro VO
        if (m_IntroVo != null)
        {
			// A non-null but empty list still passes an empty sequence.
			VOController.Instance.PlayVOSequence(m_IntroVo.ToArray(), false, true);
        }
    }

    public override void UpdateState()
    {
        // The intro is done when the blade hook is in idle state
        m_IsDone = (m_MinigameContext.MinigameController as HookController).BladeHookContext.CurrentState.StateId == eBladeHookStateId.IDLE_STATE;

        // Call base method
        base.UpdateState();
    }
    #endregion
}
