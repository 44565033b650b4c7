/*
 * Plays named clips on a LandanoAnimator from PlayerAnimationData settings and reports completion
 * through one stored callback, m_AnimationDone. PlayAnimation builds a parameter Hashtable (queue,
 * loop wrap mode and speed) and picks one of two completion paths: a Timer started for the clip's
 * computed duration, which Update must tick, or the animator's clip-ended callback. Each
 * PlayAnimation call replaces the stored callback, so only the latest request is reported. Pausing
 * reaches the animator through a PausableComponent, which OnDestroy unregisters from PauseManager.
 */
using System.Collections.Generic;

using UnityEngine;
using System.Collections;
using System;
using TelraTia.LandanoAnimations;

/// <summary>
/// Wraps a LandanoAnimator with named clip playback, completion callbacks through either a timer or
/// the clip-ended event, and pause handling.
/// </summary>
public class AnimationDataController : MonoBehaviour, IPausable
{
	[Serializable]
	public class PlayerAnimationData
	{
		public string m_AnimationName;
		public bool m_Loop;
		public bool m_Queued;
		public float m_Speed = 1.0f;

		/// <summary>
		/// Multiplies m_Speed when the clip is played, and divides the computed duration in
		/// GetAnimationTime.
		/// </summary>
		public float m_AnimationSpeedMultiplier = 1.0f;

		public PlayerAnimationData()
		{
		}

		/// <summary>
		/// This constructor leaves m_AnimationSpeedMultiplier at its default of 1.
		/// </summary>
		public PlayerAnimationData(string animName, bool loop = false, bool queued = false, float speed = 1.0f, float hardCodedAnimTime = 0)
		{
			m_AnimationName = animName;
			m_Loop = loop;
			m_Queued = queued;
			m_Speed = speed;
		}
	}

	/// <summary>
	/// Holds the completion callback of the most recent PlayAnimation call; it is overwritten on
	/// every call and cleared in OnDestroy.
	/// </summary>
	public Action m_AnimationDone;

	[SerializeField]
	protected TelraTia.LandanoAnimations.LandanoAnimator m_Animation;
	protected PausableComponent m_PausableComponent;
	[SerializeField]
	protected bool m_IsPausable = true;

	/// <summary>
	/// Ticked only from Update, so timer-based completion depends on this component's Update
	/// running.
	/// </summary>
	protected Timer m_AnimationTimer = new Timer(0);

	public TelraTia.LandanoAnimations.LandanoAnimator Animator {
		get { return m_Animation; }
		set { m_Animation = value; }
	}

	public bool IsPlaying {
		get {
			return m_Animation.IsPlaying();
		}
	}

	#region MonoBehaviour
	/// <summary>
	/// Initialize runs here only when m_Animation is already assigned. A controller whose Animator
	/// is set later has no PausableComponent until Initialize is called.
	/// </summary>
	protected virtual void Awake()
	{
		if (m_Animation != null)
		{
			Initialize();
		}
	}

	protected virtual void OnDestroy()
	{
		if (!PauseManager.IsInstanceNull)
		{
			PauseManager.Instance.UnregisterListener(m_PausableComponent);
		}

		m_AnimationDone = null;
	}

	//////////////////////////////////////////////////////////
	///Update
	//////////////////////////////////////////////////////////
	public virtual void Update()
	{
		m_AnimationTimer.Update();
	}
	#endregion

	#region Public Interfaces
	//////////////////////////////////////////////////////////
	///Public Methods
	//////////////////////////////////////////////////////////
	public virtual void Initialize()
	{
		m_AnimationTimer.IsHandlingPauseManager = true;
		if (m_IsPausable)
		{
			// A repeated Initialize unregisters the previous PausableComponent before creating a
			// new one, so no stale listener stays behind.
			if (m_PausableComponent != null)
			{
				PauseManager.Instance.UnregisterListener(m_PausableComponent);
			}

			m_PausableComponent = new PausableComponent(this);
		}
	}

	public virtual void PlayAnimation(PlayerAnimationData animation, System.Action onDone = null, bool useTimer = true)
	{
		// Avoids the 101 error when Play() is called while the object is not active in the hierarchy
        if (!gameObject.activeSelf)
        {
            return;
        }

		Hashtable animationParameters = new Hashtable();
		if (animation.m_Queued)
		{
			animationParameters.Add(TelraTia.LandanoAnimations.LandanoAnimator.eAnimationParameters.QUEUE, true);
		}
		if (animation.m_Loop)
		{
			animationParameters.Add(TelraTia.LandanoAnimations.LandanoAnimator.eAnimationParameters.WRAP_MODE, WrapMode.Loop);
		}
		// The effective speed is the product; for example, m_Speed 2 with multiplier 0.5 plays at
		// 1.
		animationParameters.Add(TelraTia.LandanoAnimations.LandanoAnimator.eAnimationParameters.SPEED, animation.m_Speed * animation.m_AnimationSpeedMultiplier);

		// This is assigned even when onDone is null, which drops any callback still pending from
		// an earlier call.
		m_AnimationDone = onDone;

		if (useTimer)
		{
			// Stopping first cancels an earlier clip's timer, so that timer cannot fire the new
			// callback early.
			m_AnimationTimer.Stop();

			if (m_AnimationDone != null)
			{
				m_AnimationTimer.m_OnDone = OnTimerDone;
				// The duration is length / speed / multiplier, so a 2 s clip at speed 2 gives a 1
				// s timer. Abs keeps a negative speed from producing a negative duration.
				m_AnimationTimer.Start(Mathf.Abs(GetAnimationTime(animation)));
			}
		}
		else if (onDone != null)
		{
			// Without the timer, the animator reports the end through InternalOnAnimationComplete,
			// which ignores the clip name.
			animationParameters.Add(TelraTia.LandanoAnimations.LandanoAnimator.eAnimationParameters.CLIP_ENDED_CALLBACK, 
				new Action<string>(InternalOnAnimationComplete)
			);
		}

		m_Animation.Play(animation.m_AnimationName, animationParameters);
	}

	/// <summary>
	/// Every entry after the first is marked queued so the animator runs the clips back to back;
	/// m_Queued stays set on the caller's entries. Only the last entry receives OnDone, and the
	/// timer is then restarted with the summed duration, so clips of 1 s and 2 s at speed 1 give 3
	/// s.
	/// </summary>
	public virtual void PlayAnimationSequence(List<PlayerAnimationData> animationSequence, System.Action OnDone = null)
	{
		float sequenceTime = 0;
		for (int i = 0; i < animationSequence.Count; ++i)
		{
			sequenceTime += Mathf.Abs(GetAnimationTime(animationSequence[i]));
			//only queue the subsequent animations
			if (i >= 1)
			{
				animationSequence[i].m_Queued = true;
			}
			if (OnDone != null && i == animationSequence.Count - 1)
			{
				PlayAnimation(animationSequence[i], OnDone);
				// PlayAnimation returns early on an inactive object, so the sequence timer starts
				// only when the clip was actually played.
				if (gameObject.activeSelf)
				{
					// The timer covers the whole sequence rather than only the last clip.
					m_AnimationTimer.Start(sequenceTime);
				}
			}
			else
			{
				PlayAnimation(animationSequence[i]);
			}
		}
	}

	public virtual void StopAnimation()
	{
		m_Animation.Stop();
	}

	public virtual float GetAnimationLength(string animationName)
	{
		AnimationClip clip = m_Animation.GetAnimationClip(animationName);
		if (clip != null)
		{
			return clip.length;
		}

		// A missing clip yields 0, which also makes GetAnimationTime return 0.
		return 0;
	}

	public virtual float GetAnimationFPS(string animationName)
	{
		AnimationClip clip = m_Animation.GetAnimationClip(animationName);
		if (clip != null)
		{
			return clip.frameRate;
		}

		return 0;
	}

	public virtual float GetAnimationTime(PlayerAnimationData animationData)
	{
		// A zero speed or multiplier gives infinity under float division, or NaN for a zero-length
		// clip.
		return (GetAnimationLength(animationData.m_AnimationName) / animationData.m_Speed) / animationData.m_AnimationSpeedMultiplier;
	}

	//Same as GetAnimationTime but without the speed multiplier
	public virtual float GetAnimationLength(PlayerAnimationData animationData)
	{
		return GetAnimationLength(animationData.m_AnimationName);
	}

	public void ResetTriggers()
	{
		// Gets the Unity Animator on the LandanoAnimator's GameObject and resets one trigger per
		// clip name in its controller.
		Animator animator = Animator.GetComponent<Animator>();
		foreach (var clip in animator.runtimeAnimatorController.animationClips)
		{
			animator.ResetTrigger(clip.name);
		}
	}

	#region IPausable Implementation
	/// <summary>
	/// Acts on the animator directly, without the m_IsPausable and null checks that OnPause and
	/// OnResume apply.
	/// </summary>
	public void Pause()
	{
		m_Animation.PauseAnimation();
	}

	public void Resume()
	{
		m_Animation.ResumeAnimation();
	}

	#endregion
	#endregion

	#region Internal Methods
	//////////////////////////////////////////////////////////
	///Internal Methods
	//////////////////////////////////////////////////////////
	//This is used only when one of the OnDone functions is not set
	protected virtual void OnTimerDone()
	{
		if (m_AnimationDone != null)
		{
			m_AnimationDone();
		}
	}
	#endregion

	#region Internal Implementation
	/// <summary>
	/// Bound as the clip-ended callback; it fires the stored callback whichever clip ended.
	/// </summary>
	private void InternalOnAnimationComplete(string animName)
	{
		if (m_AnimationDone != null)
		{
			m_AnimationDone();
		}
	}

    /// <summary>
    /// Does nothing when m_IsPausable is false; a missing animator is logged instead of throwing.
    /// </summary>
    public void OnPause()
    {
		if (m_IsPausable)
		{
			if (m_Animation != null)
			{
				m_Animation.PauseAnimation();
			}
			else
			{
				Debug.LogError("[AnimationDataController] - Animation null error: " + name);
			}
		}
    }

    public void OnResume()
    {
		if (m_IsPausable)
		{
			if (m_Animation != null)
			{
				m_Animation.ResumeAnimation();
			}
			else
			{
				Debug.LogError("[AnimationDataController] - Animation null error: " + name);
			}
		}
	}
	#endregion
}
