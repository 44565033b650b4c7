/*
 * Serializable clip data, and an animated sprite that steps through each clip's frame names and
 * hands each one to SwitchSprite. Play picks the clip and resets a fractional frame counter.
 * Update advances the counter by deltaTime times FPS, and ShowFrame truncates it to a frame index.
 * Pause and Resume only toggle a flag that IsPlaying and Update check, while Stop ends playback
 * and leaves the shown frame as it is.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LandanoSpriteAnimationClip
{
    public string ClipName;
    /// <summary>
    /// Frames advanced per second of game time; at 30, a 10-frame clip lasts a third of a second.
    /// </summary>
    public float FPS = 30f;
    public bool Loop;
    public List<string> Frames = new List<string>();
}

[Serializable]
public class LandanoSpriteAnimationData
{
    public List<LandanoSpriteAnimationClip> AnimationClips = new List<LandanoSpriteAnimationClip>();
}

/// <summary>
/// Sprite that plays clips of atlas frames at each clip's FPS over game time. A clip that does not
/// loop stops on its last frame and calls m_AnimationCompleteDelegate with its id.
/// </summary>
public class LandanoAnimatedSprite : LandanoSprite
{
    [SerializeField]
    protected LandanoSpriteAnimationData m_AnimationData = new LandanoSpriteAnimationData();

    public Action<LandanoAnimatedSprite, int> m_AnimationCompleteDelegate;

    /// <summary>
    /// -1 means no clip has been chosen yet, and CurrentClip returns null for it.
    /// </summary>
    private int m_CurrentClipId = -1;
    /// <summary>
    /// Fractional frame position; the shown index is its integer part, so 2.7 shows frame 2.
    /// </summary>
    private float m_Frame;
    private bool m_IsPlaying = false;
    private bool m_IsPaused = false;

    public LandanoSpriteAnimationData AnimationData
    {
        get { return m_AnimationData; }
    }

    public LandanoSpriteAnimationClip CurrentClip
    {
        get { return (m_CurrentClipId >= 0 && m_CurrentClipId < m_AnimationData.AnimationClips.Count) ? m_AnimationData.AnimationClips[m_CurrentClipId] : null; }
    }

    public bool IsPlaying
    {
        get { return m_IsPlaying && !m_IsPaused; }
    }

    public void Play(string clipName, bool restart = true)
    {
        // FindIndex gives -1 for an unknown name, which the int overload rejects with a warning.
        Play(m_AnimationData.AnimationClips.FindIndex(clip => clip.ClipName == clipName), restart);
    }

    /// <summary>
    /// Without restart, the clip that is already playing goes on from its current frame.
    /// </summary>
    public void Play(int clipId, bool restart = true)
    {
        if (clipId < 0 || clipId >= m_AnimationData.AnimationClips.Count)
        {
            Debug.LogWarning("LandanoAnimatedSprite " + name + " has no clip " + clipId);
            return;
        }

        // This branch also clears a pause, so calling Play on the paused current clip without
        // restart works like Resume.
        if (!restart && m_IsPlaying && clipId == m_CurrentClipId)
        {
            m_IsPaused = false;
            return;
        }

        m_CurrentClipId = clipId;
        m_Frame = 0f;
        m_IsPlaying = true;
        m_IsPaused = false;
        // Shows frame 0 at once instead of waiting for the next Update.
        ShowFrame();
    }

    public void Pause()
    {
        m_IsPaused = true;
    }

    public void Resume()
    {
        m_IsPaused = false;
    }

    public void Stop()
    {
        m_IsPlaying = false;
        m_IsPaused = false;
    }

    /// <summary>
    /// Shows the frame at this ratio of the current clip, 0 the first and 1 the last.
    /// </summary>
    public void SetRatio(float ratio)
    {
        if (CurrentClip != null)
        {
            // Ratio 0.5 on a 5-frame clip gives frame 2.0. The playing state is left unchanged, so
            // a playing clip continues from that frame.
            m_Frame = Mathf.Clamp01(ratio) * (FrameCount - 1);
            ShowFrame();
        }
    }

    private int FrameCount
    {
        // At least 1, so an empty clip still has a last index of 0 and the float modulo in Update
        // never divides by zero.
        get { return Mathf.Max(1, CurrentClip.Frames.Count); }
    }

    private void Update()
    {
        if (!IsPlaying || CurrentClip == null)
        {
            return;
        }

        // At 30 FPS and 0.02 seconds per frame, the counter grows by 0.6.
        m_Frame += Time.deltaTime * CurrentClip.FPS;

        if (m_Frame >= FrameCount)
        {
            if (CurrentClip.Loop)
            {
                // Keeps the overshoot: 10.4 on a 10-frame clip wraps to 0.4.
                m_Frame %= FrameCount;
            }
            else
            {
                // Pins the counter to the last frame, so ShowFrame shows that frame.
                m_Frame = FrameCount - 1;
                m_IsPlaying = false;
                ShowFrame();

                if (m_AnimationCompleteDelegate != null)
                {
                    // Runs after m_IsPlaying is cleared, so the delegate can call Play to start
                    // another clip.
                    m_AnimationCompleteDelegate(this, m_CurrentClipId);
                }

                return;
            }
        }

        ShowFrame();
    }

    private void ShowFrame()
    {
        List<string> frames = CurrentClip.Frames;

        if (frames.Count > 0)
        {
            // Min keeps the index inside the frame list.
            SwitchSprite(frames[Mathf.Min((int)m_Frame, frames.Count - 1)]);
        }
    }
}
