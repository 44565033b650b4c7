/*
 * Plays the outro timeline and, once playback passes a configured fraction of its duration, starts
 * every civilian's delayed animation and one randomly chosen voice line. The state finishes only
 * when every started civilian animation has reported its clip end and the voice line has
 * completed, in either order. Each CivilianAnimationData owns a delay Timer that UpdateState ticks
 * every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

using TelraTia.LandanoAnimations;
using DisasterDash;

public class NitroOutroState : MinigameOutroState
{
	[System.Serializable]
	public class CivilianAnimationData
	{
		[SerializeField]
		HumanBuilder m_HumanBuilder;

		[SerializeField]
		string m_AnimationName;

		[SerializeField]
		float m_AnimationDelayTime;

		Timer m_DelayTimer;
		System.Action<string> m_OnDone;

		public void PlayAnimation(System.Action<string> onDone)
		{
			m_OnDone = onDone;
			// A fresh timer is created on each call; the animation starts only once Update has
			// ticked it past m_AnimationDelayTime.
			m_DelayTimer = new Timer(m_AnimationDelayTime);
			m_DelayTimer.m_OnDone = OnDelayDone;
			m_DelayTimer.Start();
		}

		public void Update()
		{
			if (m_DelayTimer != null)
			{
				m_DelayTimer.Update();
			}
		}

		void OnDelayDone()
		{
			Hashtable animParameters = new Hashtable();
			// ClampForever holds the final pose after the clip ends.
			animParameters.Add(LandanoAnimator.eAnimationParameters.WRAP_MODE, WrapMode.ClampForever);
			animParameters.Add(LandanoAnimator.eAnimationParameters.CLIP_ENDED_CALLBACK, m_OnDone);

			m_HumanBuilder.GetComponentInChildren<LandanoAnimator>().Play(m_AnimationName, animParameters);
		}
	}

	static readonly List<string> END_VO = new List<string> 
	{
		"ACHIEVEMENT_CIVILIANS_00",
		"ACHIEVEMENT_CIVILIANS_01"
	};

	[Header("Timeline")]
	[SerializeField]
	PlayableDirector m_OutroTimeline;
	[SerializeField]
	float m_TimelineRatioToPlay;

	[SerializeField]
	List<CivilianAnimationData> m_Civilans = new List<CivilianAnimationData>();

	int m_AnimationCount;
	bool m_VODone;
	bool m_CivilianAnimationsDone;
	bool m_PlayedAnimations;

	public override void OnBegin()
	{
		base.OnBegin();

		m_OutroTimeline.initialTime = 0;
		m_OutroTimeline.Evaluate();
		m_OutroTimeline.Play();
	}

	public override void UpdateState()
	{
		base.UpdateState();

		// m_PlayedAnimations makes this fire once; a ratio of 0.75 on a 4-second timeline triggers
		// at 3 s.
		if (!m_PlayedAnimations && (m_OutroTimeline.time >= m_OutroTimeline.duration * m_TimelineRatioToPlay))
		{
			PlayCivilianAnimations();
		}

		foreach (CivilianAnimationData item in m_Civilans)
		{
			item.Update();
		}
	}

	void PlayCivilianAnimations()
	{
		m_PlayedAnimations = true;

		foreach (CivilianAnimationData item in m_Civilans)
		{
			++m_AnimationCount;
			item.PlayAnimation(OnAnimationDone);
		}

		// The int overload of Random.Range excludes its maximum, so indices 0 and 1 are equally
		// likely.
		VOController.sVOInfo voa = new VOController.sVOInfo(END_VO[Random.Range(0, END_VO.Count)]);
		VOController.Instance.PlayVO(voa, OnVODone);
	}

	void OnAnimationDone(string animation)
	{
		--m_AnimationCount;
		// Counts down once per clip end and flags completion when the last started animation ends.
		if (m_AnimationCount <= 0)
		{
			m_CivilianAnimationsDone = true;
			CheckForEnd();
		}
	}

	void OnVODone()
	{
		m_VODone = true;
		CheckForEnd();
	}

	void CheckForEnd()
	{
		// Both flags are needed, so whichever of the two callbacks arrives last ends the state.
		if (m_CivilianAnimationsDone && m_VODone)
		{
			m_IsDone = true;
		}
	}
}
