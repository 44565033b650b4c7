/*
 * Drives an Animator from its own timer rather than from the Animator's state. Play turns a name
 * and optional parameters into a PlayRequest, then either queues it behind the current one or
 * clears the queue and starts it through Begin. Each Update advances m_Time by frame time scaled
 * by both speeds. Once the clip length is reached, Update wraps a looping clip, starts the next
 * queued request or marks the clip ended, and then calls the ended callback. ApplyAnimatorSpeed
 * keeps Animator.speed in step with pause state, the current request and both speeds, and must run
 * after any of them changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TelraTia.LandanoAnimations
{
    /// <summary>
    /// Plays the named clips of the Animator on its object over game time. Play takes a Hashtable
    /// keyed by eAnimationParameters: WRAP_MODE (a WrapMode; the clip's own when absent), SPEED
    /// (float), QUEUE (bool: start once the current clip ends), CROSSFADE (bool) and
    /// CLIP_ENDED_CALLBACK (Action&lt;string&gt;, given the clip name when a clip that does not loop
    /// reaches its end, or when a looping one gives way to a queued clip).
    /// </summary>
    public class LandanoAnimator : MonoBehaviour
    {
        public enum eAnimationParameters
        {
            WRAP_MODE,
            CLIP_ENDED_CALLBACK,
            QUEUE,
            CROSSFADE,
            SPEED
        }

        /// <summary>
        /// One pending or playing clip. Clip is null when the controller has no clip of that name.
        /// </summary>
        private class PlayRequest
        {
            public string Name;
            public AnimationClip Clip;
            public WrapMode WrapMode;
            public float Speed = 1f;
            public Action<string> OnEnded;
        }

        [SerializeField]
        protected Animator m_Animator;

        [SerializeField]
        protected string m_DefaultAnimation;

        /// <summary>
        /// This stays set after a clip ends, so Name remains readable while IsPlaying returns
        /// false. Only Stop clears it.
        /// </summary>
        private PlayRequest m_Current;
        private Queue<PlayRequest> m_Queue = new Queue<PlayRequest>();
        /// <summary>
        /// Seconds of clip time played, already scaled by speed.
        /// </summary>
        private float m_Time;
        private bool m_HasEnded;
        private bool m_IsPaused;
        private float m_Speed = 1f;

        public float Speed
        {
            get { return m_Speed; }
            set
            {
                m_Speed = value;
                ApplyAnimatorSpeed();
            }
        }

        protected Animator Animator
        {
            get
            {
                if (m_Animator == null)
                {
                    m_Animator = GetComponent<Animator>();
                }

                return m_Animator;
            }
        }

        public AnimationClip GetAnimationClip(string animationName)
        {
            if (Animator == null || Animator.runtimeAnimatorController == null)
            {
                return null;
            }

            // Returns the first clip in the controller with exactly this name. It is null when
            // there is no Animator, no controller or no such clip.
            return Array.Find(Animator.runtimeAnimatorController.animationClips, clip => clip != null && clip.name == animationName);
        }

        public float GetAnimationClipLength(string animationName)
        {
            AnimationClip clip = GetAnimationClip(animationName);
            return clip != null ? clip.length : 0f;
        }

        public bool IsPlaying()
        {
            return m_Current != null && !m_HasEnded;
        }

        public bool IsPlaying(string animationName)
        {
            return IsPlaying() && m_Current.Name == animationName;
        }

        public void PlayDefaultAnimation()
        {
            Play(m_DefaultAnimation);
        }

        public void Play(string animationName, Hashtable parameters = null)
        {
            PlayRequest request = new PlayRequest { Name = animationName, Clip = GetAnimationClip(animationName) };
            // A clip that is not found plays as Once with length 0, so it ends on the next Update.
            request.WrapMode = request.Clip != null ? request.Clip.wrapMode : WrapMode.Once;

            bool queue = false;

            if (parameters != null)
            {
                if (parameters.ContainsKey(eAnimationParameters.WRAP_MODE))
                {
                    // The stored value must be a boxed WrapMode here and a bool for QUEUE, or the
                    // cast throws. SPEED accepts any numeric type.
                    request.WrapMode = (WrapMode)parameters[eAnimationParameters.WRAP_MODE];
                }

                if (parameters.ContainsKey(eAnimationParameters.SPEED))
                {
                    request.Speed = Convert.ToSingle(parameters[eAnimationParameters.SPEED]);
                }

                if (parameters.ContainsKey(eAnimationParameters.QUEUE))
                {
                    queue = (bool)parameters[eAnimationParameters.QUEUE];
                }

                // The Hashtable indexer gives null for a missing key, so a missing callback simply
                // leaves OnEnded null.
                request.OnEnded = parameters[eAnimationParameters.CLIP_ENDED_CALLBACK] as Action<string>;
            }

            // QUEUE only waits when something is still playing. Otherwise, and for every unqueued
            // Play, pending requests are dropped and this one starts now.
            if (queue && IsPlaying())
            {
                m_Queue.Enqueue(request);
            }
            else
            {
                m_Queue.Clear();
                Begin(request);
            }
        }

        public void Stop(string animationName = null)
        {
            // A name that matches only a queued request does nothing.
            if (animationName == null || (m_Current != null && m_Current.Name == animationName))
            {
                m_Current = null;
                m_Queue.Clear();
            }
        }

        public void PauseAnimation()
        {
            m_IsPaused = true;
            ApplyAnimatorSpeed();
        }

        public void ResumeAnimation()
        {
            m_IsPaused = false;
            ApplyAnimatorSpeed();
        }

        private void Begin(PlayRequest request)
        {
            m_Current = request;
            m_Time = 0f;
            m_HasEnded = false;

            if (request.Clip != null)
            {
                // Layer -1 plays the first state with this name, from normalized time 0.
                Animator.Play(request.Name, -1, 0f);
            }

            ApplyAnimatorSpeed();
        }

        private void ApplyAnimatorSpeed()
        {
            if (Animator != null)
            {
                // Example: Speed 2 with a request Speed of 0.5 gives 1. Paused, or with nothing
                // current, gives 0.
                Animator.speed = (m_IsPaused || m_Current == null) ? 0f : m_Speed * m_Current.Speed;
            }
        }

        private void Update()
        {
            // Pausing also stops the timer, so playback resumes where it left off.
            if (m_IsPaused || !IsPlaying())
            {
                return;
            }

            // This is kept in a local because Begin below replaces m_Current, and the callback
            // must still name the clip that finished.
            PlayRequest current = m_Current;
            float length = current.Clip != null ? current.Clip.length : 0f;
            // Example: deltaTime 0.1, Speed 1 and request Speed 0.5 add 0.05. Abs lets a reversed
            // clip still count up toward its length.
            m_Time += Time.deltaTime * m_Speed * Mathf.Abs(current.Speed);

            if (m_Time < length)
            {
                return;
            }

            bool isLooping = current.WrapMode == WrapMode.Loop || current.WrapMode == WrapMode.PingPong;

            if (isLooping && m_Queue.Count == 0)
            {
                // The overshoot carries into the next cycle: with length 2, m_Time 2.03 becomes
                // 0.03.
                m_Time = length > 0f ? m_Time % length : 0f;
                return;
            }

            // A looping clip only reaches this point when something is queued, so it gives way at
            // the end of a cycle.
            if (m_Queue.Count > 0)
            {
                Begin(m_Queue.Dequeue());
            }
            else
            {
                m_HasEnded = true;
                // m_Time is clamped so it does not grow past the end. IsPlaying is now false, so
                // Update stops advancing.
                m_Time = length;
            }

            // This runs after the next request has begun, so the callback sees the new clip as
            // current and may call Play itself.
            if (current.OnEnded != null)
            {
                current.OnEnded(current.Name);
            }
        }
    }
}
