/*
 * Plays the intro timeline from its start when the state begins, and marks the state done once
 * playback time reaches the timeline's duration. On end, it queues two voice lines: the
 * inspector-set intro line, then a fixed post-intro line.
 */
using UnityEngine;
using UnityEngine.Playables;

using TelraTia.LandanoAnimations;

public class NitroIntroState : MinigameIntroState
{
	private const string POST_INTRO_VO_PATH = "TUTO_BB_VECHILE_01";

	[SerializeField]
	private PlayableDirector m_IntroTimeline;

	[Header("VO")]
	[SerializeField]
	private string m_IntroVOPath;

	public override void OnBegin()
	{
		base.OnBegin();

		m_IntroTimeline.initialTime = 0;
		// Evaluate applies the frame at time 0 before playback begins.
		m_IntroTimeline.Evaluate();
		m_IntroTimeline.Play();
	}

	//////////////////////////////////////////////////////////
	///Internal Methods
	//////////////////////////////////////////////////////////
	public override void UpdateState()
	{
		base.UpdateState();

		if (m_IntroTimeline.time >= m_IntroTimeline.duration)
		{
			m_IntroTimeline.Stop();

			m_IsDone = true;
		}
	}

	public override void OnEnd()
	{
		base.OnEnd();

		VOController.Instance.PlayVOSequence(new VOController.sVOInfo[2]
			{
				new VOController.sVOInfo(m_IntroVOPath),
				new VOController.sVOInfo(POST_INTRO_VO_PATH),
			});
	}
}
