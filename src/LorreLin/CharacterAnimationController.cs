/*
 * Chooses which clip a LandanoAnimator plays for the character: a left or right clip when a
 * movement value passes a threshold, idle otherwise, and a hit clip on demand. Directional and hit
 * clips play once with ClampForever and a clip-ended callback. While one of them runs,
 * m_IsAnimating blocks new move animations until that callback returns the character to a looping
 * idle. Update pauses and resumes the animator with the global pause state and, while unpaused,
 * sets its speed from the controller's GlobalTimeScale, fetching the controller lazily.
 */
using System;
using System.Collections;
using UnityEngine;
using TelraTia.LandanoAnimations;

namespace LorreLin
{
    public class CharacterAnimationController : MonoBehaviour
    {
        // ANIMATORS
        [Header("Animators")]
        [SerializeField]
        private LandanoAnimator m_Animator;

        // CHARACTER ANIMATION
        [Header("Character Animations")]
        [SerializeField]
        private string m_IdleAnimation;

        [SerializeField]
        private string m_LeftAnimation;

        [SerializeField]
        private string m_RightAnimation;

        [SerializeField]
        private string m_HitAnimation;


        [SerializeField]
        private float m_MinMagnitudeForAnimation;

        /// <summary>
        /// True while a one-shot clip (left, right or hit) is playing; only OnAnimationDone clears
        /// it.
        /// </summary>
        private bool m_IsAnimating;

        private ZalvimexSmashController m_Controller;

        private void Update()
        {
            if (PauseManager.Instance.IsPaused)
            {
                m_Animator.PauseAnimation();
            }
            else
            {
                m_Animator.ResumeAnimation();

                if (m_Controller == null)
                {
                    // Fetched on the first unpaused frame and kept afterwards.
                    m_Controller = ZalvimexSmashController.CastedInstance;
                }

                m_Animator.Speed = m_Controller.GlobalTimeScale;
            }
        }

        /// <summary>
        /// dir is tested against the threshold in both directions. With a threshold of 0.2, a dir
        /// of 0.5 plays the right clip, -0.5 plays the left clip and 0.1 plays the idle loop. While
        /// a one-shot clip runs, the call does nothing.
        /// </summary>
        public void UpdateMoveAnimation(float dir)
        {
            if (!m_IsAnimating)
            {
                Hashtable props = new Hashtable();

                if (dir > m_MinMagnitudeForAnimation)
                {
                    m_IsAnimating = true;
                    props.Add(LandanoAnimator.eAnimationParameters.CLIP_ENDED_CALLBACK, new Action<string>(OnAnimationDone));
                    props.Add(LandanoAnimator.eAnimationParameters.WRAP_MODE, WrapMode.ClampForever);
                    m_Animator.Play(m_RightAnimation, props);
                }
                else if (dir < -m_MinMagnitudeForAnimation)
                {
                    m_IsAnimating = true;
                    props.Add(LandanoAnimator.eAnimationParameters.CLIP_ENDED_CALLBACK, new Action<string>(OnAnimationDone));
                    props.Add(LandanoAnimator.eAnimationParameters.WRAP_MODE, WrapMode.ClampForever);
                    m_Animator.Play(m_LeftAnimation, props);
                }
                else
                {
                    // Idle loops and has no callback, so the flag stays false and the next call
                    // can still start a directional clip.
                    props.Add(LandanoAnimator.eAnimationParameters.WRAP_MODE, WrapMode.Loop);
                    m_Animator.Play(m_IdleAnimation, props);
                }
            }
        }

        public void PlayHitAnimation()
        {
            // The hit clip stops whatever is playing, including a directional clip, and sets the
            // flag so move updates wait until the hit clip ends.
            m_IsAnimating = true;
            m_Animator.Stop();

            Hashtable props = new Hashtable();
            props.Add(LandanoAnimator.eAnimationParameters.WRAP_MODE, WrapMode.ClampForever);
            props[LandanoAnimator.eAnimationParameters.CLIP_ENDED_CALLBACK] = new Action<string>(OnAnimationDone);
            m_Animator.Play(m_HitAnimation, props);
        }

        private void OnAnimationDone(string animation)
        {
            // Runs when a ClampForever one-shot ends; clearing the flag here lets
            // UpdateMoveAnimation start clips again.
            m_IsAnimating = false;

            Hashtable props = new Hashtable();
            props.Add(LandanoAnimator.eAnimationParameters.WRAP_MODE, WrapMode.Loop);
            m_Animator.Play(m_IdleAnimation, props);
        }
    }
}
