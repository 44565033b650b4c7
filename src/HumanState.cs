/*
 * Drives a human's animation around the state lifecycle. OnBegin plays the start clip, and when
 * its timer fires the looping clip takes over. OnEnd plays the end clip and calls base.OnEnd only
 * once that clip finishes. The human comes from AssignContext and is used without a null check, so
 * a HumanContext must be assigned before OnBegin or OnEnd runs. m_AnimationTimer advances only
 * through UpdateState.
 */
using UnityEngine;

public class HumanState : State
{
	[TypeSafeEnumAttribute(typeof(eHumanStateId))]
	public string m_HumanStateId;
	protected HumanContext m_Human;

	[SerializeField]
	protected string m_StartAnimationClipId;

	[SerializeField]
	protected string m_LoopingAnimationClipId;

	[SerializeField]
	protected string m_EndAnimationClipId;

	[SerializeField]
	protected float m_StartAnimationSpeed = 1.0f;

	[SerializeField]
	protected float m_LoopingAnimationSpeed = 1.0f;

	[SerializeField]
	protected float m_EndAnimationSpeed = 1.0f;

	/// <summary>
	/// Holds the finish callback of whichever clip PlayAnimation last started.
	/// </summary>
	protected Timer m_AnimationTimer = new Timer(0f, false);

	public string LoopingAnimationClipId
	{
		get { return m_LoopingAnimationClipId; }
		set { m_LoopingAnimationClipId = value; }
	}

	public override void UpdateState()
	{
		base.UpdateState();
		// Without this per-frame update the clip callbacks never fire, so the looping clip never
		// starts and base.OnEnd is never reached.
		m_AnimationTimer.Update();
	}

	protected virtual void Awake()
	{
		// Copies the serialized id into the base StateId when the component wakes.
		StateId = m_HumanStateId;
	}

	public override void OnBegin()
	{
		base.OnBegin();

		PlayAnimation(m_StartAnimationClipId, OnStartAnimationDone, m_StartAnimationSpeed);
	}

	public override void OnEnd()
	{
		// Deliberately skips base.OnEnd here; OnEndAnimationDone calls it once the end clip is
		// over.
		PlayAnimation(m_EndAnimationClipId, OnEndAnimationDone, m_EndAnimationSpeed);
	}

	public override void AssignContext(Context context)
	{
		base.AssignContext(context);
		if(context is HumanContext)
		{
			// m_Human stays unchanged when the context is not a HumanContext.
			m_Human = m_CurrentContext as HumanContext;
		}
	}

	public virtual void OnTargeted()
	{
	}

	public virtual void OnUnTargeted()
	{
	}

	public virtual void PlayAnimation(string animationClipId, Timer.OnDone onAnimationDone = null, float speed = 1.0f)
	{
		if(m_Human.AnimationController != null && !string.IsNullOrEmpty(animationClipId))
		{
			m_Human.SetVisible(true);
			// The controller returns the clip length in seconds, which becomes the timer duration.
			float animationDurationInSecond = m_Human.AnimationController.PlayAnimation(animationClipId, speed);
			m_AnimationTimer.Start(animationDurationInSecond);
			m_AnimationTimer.m_OnDone = onAnimationDone;
		}
		else if(onAnimationDone != null)
		{
			// With no controller or an empty clip id, the callback runs at once, so the state
			// still moves through its start and end steps.
			onAnimationDone(); // Hack if we have no animationcontroller/animation to play, we fake it for the end
		}
	}

	protected virtual void OnStartAnimationDone()
	{
		// Cleared so the timer has no callback left; the looping clip starts below without a
		// timer.
		m_AnimationTimer.m_OnDone = null;
		if(m_Human.AnimationController != null && !string.IsNullOrEmpty(m_LoopingAnimationClipId))
		{
			m_Human.SetVisible(true);
			m_Human.AnimationController.PlayAnimation(m_LoopingAnimationClipId, m_LoopingAnimationSpeed);
		}
	}

	protected virtual void OnEndAnimationDone()
	{
		m_AnimationTimer.m_OnDone = null;
		base.OnEnd();
	}
}
