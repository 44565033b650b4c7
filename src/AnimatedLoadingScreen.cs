/*
 * Drives a loading screen's show and hide through three named clips on a child legacy Animation
 * component. Each clip is timed with a Timer rather than by polling the animation. Showing plays
 * the show clip; when its timer ends, the screen counts as shown and the looping clip starts, and
 * each elapsed loop duration increments a counter. A hide request waits until that counter reaches
 * the minimum before it plays the hide clip, and that clip's timer completion reports the screen
 * hidden. The timer advances only through this component's Update.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// Expects exactly 3 animations. Start-Animation, Loop-Animation, End-Animation
/// Animations can be set rather generic by name
/// </summary>
public class AnimatedLoadingScreen : LoadingScreen
{
    // Exposed fields	
    [SerializeField]
    protected string m_ShowAnimation = "Start";
    [SerializeField]
    protected string m_HideAnimation = "End";
    [SerializeField]
    protected string m_LoopingAnimation = "Cycle";
    [SerializeField]
    protected int m_MinimumLoops = 1;
    // Protected fields
    protected Animation m_Animation;
    /// <summary>
    /// Name of the clip last started, which the timer callback uses to decide which step has just
    /// finished.
    /// </summary>
    protected string m_CurrentAnimation = string.Empty;
    protected Timer m_AnimationTimer;
    /// <summary>
    /// Loop durations counted since the last show, reset in StartShowSequence and polled by
    /// WaitForLoop.
    /// </summary>
    protected int m_NumberOfLoops = 0;

    protected override void Awake()
    {
        base.Awake();
        m_Animation = GetComponentInChildren<Animation>();
        if (m_Animation == null)
        {
            Debug.LogWarning("Make sure to add an Animation component in loading screen hierarchy unless the animation is a mecanim animation which is not supported in this script");
        }
        m_AnimationTimer = new Timer(0f, false);
        m_AnimationTimer.m_OnDone = OnAnimationTimerDone;
        m_AnimationTimer.IsHandlingPauseManager = true;
    }

    protected virtual void Update()
    {
        if (m_AnimationTimer != null)
        {
            m_AnimationTimer.Update();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (m_AnimationTimer != null)
        {
            // The callback is detached before stopping so nothing completes into a destroyed
            // screen.
            m_AnimationTimer.m_OnDone = null;
            m_AnimationTimer.Stop();
            m_AnimationTimer = null;
        }
        // Also ends a WaitForLoop that is still polling.
        StopAllCoroutines();
    }

    protected override void StartShowSequence()
    {
        base.StartShowSequence();
        // Reset after the base call, which only starts the show clip, so no loop can have been
        // counted before this zeroes it.
        m_NumberOfLoops = 0;
    }

    protected override void OnShowSequenceStarted()
    {
        PlayAnimation(m_ShowAnimation);
    }

    protected override void OnHidingSequenceStarted()
    {
        PlayAnimation(m_HideAnimation);
    }
    protected override void StartHideSequence()
    {
        // Called from Hide. If the loop minimum is already met, the hide clip starts now;
        // otherwise a coroutine checks once per frame.
        if (m_NumberOfLoops >= m_MinimumLoops)
        {
            OnHidingSequenceStarted();
        }
        else
        {
            StartCoroutine(WaitForLoop());
        }
    }

    protected IEnumerator WaitForLoop()
    {
        while (m_NumberOfLoops < m_MinimumLoops)
        {
            yield return null;
        }
        OnHidingSequenceStarted();
    }

    protected virtual void PlayAnimation(string animationName)
    {
        // The timer length is the clip length divided by the state's speed, so a 2 s clip at speed
        // 0.5 runs for 4 s.
        AnimationClip animationClip = m_Animation.GetClip(animationName);
        // If no clip has that name, nothing plays and no timer starts, so the step waiting on that
        // clip is not reached.
        if (animationClip != null)
        {
            m_Animation.Play(animationName);
            m_CurrentAnimation = animationName;
            // The clip length is divided by the playback speed of the animation state
            m_AnimationTimer.Start(animationClip.length / m_Animation[animationName].speed);
        }
    }
    protected virtual void OnAnimationTimerDone()
    {
        // Checked in this order, so if two configured names are equal, the earlier branch wins.
        if (m_CurrentAnimation == m_ShowAnimation)
        {
            OnShown();
        }
        else if (m_CurrentAnimation == m_HideAnimation)
        {
            OnHidden();
        }
        else if (m_CurrentAnimation == m_LoopingAnimation)
        {
            OnCycle();
        }
    }
    protected override void OnShown()
    {
        base.OnShown();
        // Looping starts only after base OnShown has run and cleared the show callback. IsBusy is
        // set here through the property, whereas base OnShown writes the backing field directly.
        PlayAnimation(m_LoopingAnimation);
        IsBusy = false;
    }

    protected override void OnHidden()
    {
        base.OnHidden();
        // Base OnHidden may already have deactivated or destroyed the gameObject by the time this
        // runs.
        IsBusy = false;
    }

    protected virtual void OnCycle()
    {
        // Each elapsed loop duration counts once. Restarting the timer lets the next loop be
        // counted, which WaitForLoop is waiting on.
        ++m_NumberOfLoops;
        if (m_AnimationTimer != null)
        {
            m_AnimationTimer.Restart();
        }
    }
}
