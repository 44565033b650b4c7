/*
 * Cycles the need-help animation without stopping: start clip, then the looping clip played once
 * with a timer, then the end clip. It then waits a random 3 to 6 seconds on m_ShowTimer and plays
 * the start clip again.
 */
using UnityEngine;

public class VolcanoHookNeedHelpState : NeedHelpState {

	protected const float MIN_SHOW_TIME = 3.0f;
	protected const float MAX_SHOW_TIME = 6.0f;

	protected Timer m_ShowTimer = new Timer(0f, false);

	public override void UpdateState()
	{
		base.UpdateState();
		// Only this update advances the wait between cycles.
		m_ShowTimer.Update();
	}
	protected override void OnStartAnimationDone()
	{
		// Replaces the base behaviour so the looping clip gets a timer and a callback instead of
		// looping with none.
		PlayAnimation(m_LoopingAnimationClipId, OnLoopAnimationDone, m_LoopingAnimationSpeed);
	}

	protected virtual void OnLoopAnimationDone()
	{
		PlayAnimation(m_EndAnimationClipId, StartShowTimer, m_EndAnimationSpeed);
	}

	protected virtual void StartShowTimer()
	{
		m_ShowTimer.m_OnDone = OnShowTimerDone;
		m_ShowTimer.IsHandlingPauseManager = true;
		// The wait is a random float between 3 and 6 seconds, for example 4.2, drawn again for
		// each cycle.
		m_ShowTimer.Start(Random.Range(MIN_SHOW_TIME, MAX_SHOW_TIME));
	}

	protected virtual void OnShowTimerDone()
	{
		PlayAnimation(m_StartAnimationClipId, OnStartAnimationDone, m_StartAnimationSpeed);
	}
}
