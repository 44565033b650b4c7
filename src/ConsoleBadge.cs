/*
 * Picks one of five stage animation clips for the console badge and freezes it on its final frame.
 * The stage starts at the given index. It gains one outside FTUX, then adds the MORBOTS completion
 * count. It loses one when a MORBOTS payoff is pending, unless the badge is shown after the reward
 * badge. A result of zero or less hides the object, and higher values are capped at 5.
 */
using UnityEngine;

public class ConsoleBadge : MonoBehaviour {


	#region MEMBERS
	[SerializeField]
	protected Transform m_ConsoleAnchor;

	[SerializeField]
	protected Animation m_Animation;
	protected int m_CurrentStage;
	#endregion // MEMBERS
	#region PROPERTIES
	public int Stage{get{return m_CurrentStage;}}
	#endregion // PROPERTIES

	public virtual void Init (int stageIndex = 0, bool shownAfterRewardBadge = false)
	{
		m_CurrentStage = stageIndex;

		if (!DisasterManager.Instance.IsFTUXActive)
		{
			m_CurrentStage ++;
		}

		// For example, an index of 0 outside FTUX with two MORBOTS completions and no pending
		// payoff gives stage 3, which is "3rdStage".
		m_CurrentStage += DisasterManager.Instance.GetDisaster(GameEnums.eDisasterType.MORBOTS).CompletionCount;

		Disaster disaster = DisasterManager.Instance.IsPayoffPossible ();
		if (!shownAfterRewardBadge && disaster != null && disaster.DisasterType == GameEnums.eDisasterType.MORBOTS) {
			m_CurrentStage --;
		}

		if (m_CurrentStage > 0)
		{
			gameObject.SetActive(true);
		} else
        {
            gameObject.SetActive(false);
            return;
		}

		m_CurrentStage = Mathf.Clamp(m_CurrentStage, 0, 5);
		
		// Jumping to the clip's length with zero speed poses the badge at the clip's final frame
		// instead of playing the clip.
		m_Animation[STAGE[m_CurrentStage]].time = m_Animation[STAGE[m_CurrentStage]].length;
		m_Animation[STAGE[m_CurrentStage]].speed = 0f;
		m_Animation.Play(STAGE[m_CurrentStage]);
	}

	#region ANIM_STATES
	/// <summary>
	/// Indexed by stage. After the early return and the clamp the index is always 1 to 5, so entry
	/// 0 is never played.
	/// </summary>
	protected static string[] STAGE = {string.Empty, "1stStage", "2ndStage", "3rdStage", "4thStage", "5thStage"};
	#endregion // ANIM_STATES
}
