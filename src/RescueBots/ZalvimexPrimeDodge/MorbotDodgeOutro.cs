/*
 * Outro state that plays a scripted finish: the prime animator moves linearly toward its target
 * over 3.5 seconds, and once it passes the slide marker on x it switches to a slide animation
 * while the morbot is pushed to its own target and knocked down. After the morbot's hit starts,
 * the background scroll slows from full speed to zero, and when the prime is more than 400 units
 * past the morbot on x it goes from slide into a run loop. The state is done once 3.5 seconds have
 * passed.
 */
using System.Collections;
using TelraTia.LandanoAnimations;
using UnityEngine;

namespace RescueBots.ZalvimexPrimeDodge
{
    public class MorbotDodgeOutro : MinigameOutroState 
    {
        #region Constants
        private const float ZALVIMEX_PRIME_TRAVEL_TIME = 3.5f;
        private const float MORBOT_TRAVEL_TIME = 0.75f;
        private const float BACKGROUND_STOP_TIME = 0.5f;
        #endregion

        #region InspectorVariables
        [SerializeField]
        private LandanoAnimator m_ZalvimexPrimeAnimator;
        [SerializeField]
        private Morbot m_Morbot;
        [SerializeField]
        private Transform m_ZalvimexPrimeTarget;
        [SerializeField]
        private Transform m_MorbotTarget;
        [SerializeField]
        private Transform m_ZalvimexSlideTarget;
        #endregion
        #region MemberVariables
        /// <summary>
        /// Start positions captured in OnBegin; each lerp runs from these rather than from the
        /// current position, so the movement stays linear.
        /// </summary>
        private Vector3 m_InitialPrimePosition;
        private Vector3 m_InitialMorbotPosition;
        private float m_CurrentTime;
        private float m_CurrentMorbotTime;
        private float m_CurrentBackgroundScrollTime;
        private bool m_PlayedSlideAnim;
        private bool m_PlayedRunAnimation;
        private bool m_PlayedMorbotHitAnim;
        #endregion

        public override void OnBegin()
        {
            base.OnBegin();

            m_InitialMorbotPosition = m_Morbot.transform.position;
            m_InitialPrimePosition = m_ZalvimexPrimeAnimator.transform.position;
        }

        public override void UpdateState()
        {
            base.UpdateState();
            m_CurrentTime += Time.deltaTime;
            // Lerp clamps at 1, so after 3.5 seconds the prime stays on its target until m_IsDone
            // is set.
            m_ZalvimexPrimeAnimator.transform.position = Vector3.Lerp(m_InitialPrimePosition, m_ZalvimexPrimeTarget.position, m_CurrentTime / ZALVIMEX_PRIME_TRAVEL_TIME);
            if (m_ZalvimexPrimeAnimator.transform.position.x > m_ZalvimexSlideTarget.position.x)
            {
                if(!m_PlayedSlideAnim)
                {
                    PlayZalvimexSlide();
                }
                // The morbot timer only starts counting after the slide marker is crossed; it is
                // incremented before the lerp, so the last step overshoots 0.75 and Lerp's clamp
                // puts the morbot on its target.
                if (m_CurrentMorbotTime < MORBOT_TRAVEL_TIME)
                {
                    m_CurrentMorbotTime += Time.deltaTime;
                    m_Morbot.transform.position = Vector3.Lerp(m_InitialMorbotPosition, m_MorbotTarget.position, m_CurrentMorbotTime / MORBOT_TRAVEL_TIME);
                    // The hit plays once, at 0.55 * 0.75 = 0.4125 seconds into the morbot's move.
                    if (!m_PlayedMorbotHitAnim && m_CurrentMorbotTime > MORBOT_TRAVEL_TIME*0.55f)
                    {
                        PlayMorbotHitAnimation();
                    }
                }
            }
            // Ramps the speed scale from 1 down to 0 over 0.5 seconds; for example 0.25 seconds in
            // gives 0.5, and Clamp01 keeps the last, overshooting step at 0.
            if(m_PlayedMorbotHitAnim && m_CurrentBackgroundScrollTime < BACKGROUND_STOP_TIME)
            {
                m_CurrentBackgroundScrollTime += Time.deltaTime;
                ((DodgeController)m_MinigameContext.MinigameController).UpdateBackgroundSpeed(Mathf.Clamp01(1.0f - m_CurrentBackgroundScrollTime/BACKGROUND_STOP_TIME));

            }
            if (!m_PlayedRunAnimation)
            {
                // Checked every frame until it fires once, whether or not the slide has started.
                if (m_ZalvimexPrimeAnimator.transform.position.x > m_Morbot.transform.position.x + 400f)
                {
                    PlaySlideEnd();
                }
            }
            if (m_CurrentTime > ZALVIMEX_PRIME_TRAVEL_TIME)
            {
                m_IsDone = true;
            }
        }

        private void PlayZalvimexSlide()
        {
            m_PlayedSlideAnim = true;
            // The morbot's fly loop stops and its destroyed sound plays as the slide begins,
            // before its hit animation.
            m_Morbot.PlayDisabledSFX();

            // BotSlideStart holds its last frame and BotSlideCycle is queued to loop after it; the
            // same table is cleared and reused for the second call.
            Hashtable parameters = new Hashtable();
            parameters.Add(LandanoAnimator.eAnimationParameters.WRAP_MODE, WrapMode.ClampForever);
            m_ZalvimexPrimeAnimator.Play("BotSlideStart", parameters);

            parameters.Clear();
            parameters.Add(LandanoAnimator.eAnimationParameters.QUEUE, true);
            parameters.Add(LandanoAnimator.eAnimationParameters.WRAP_MODE, WrapMode.Loop);
            m_ZalvimexPrimeAnimator.Play("BotSlideCycle", parameters);
        }

        private void PlaySlideEnd()
        {
            m_PlayedRunAnimation = true;

            Hashtable parameters = new Hashtable();

            // Same start-then-queued-loop pattern, from BotSlideToRun into the looping
            // BotRunCycle.
            parameters.Add(LandanoAnimator.eAnimationParameters.WRAP_MODE, WrapMode.ClampForever);
            m_ZalvimexPrimeAnimator.Play("BotSlideToRun", parameters);

            parameters.Clear();
            parameters.Add(LandanoAnimator.eAnimationParameters.QUEUE, true);
            parameters.Add(LandanoAnimator.eAnimationParameters.WRAP_MODE, WrapMode.Loop);
            m_ZalvimexPrimeAnimator.Play("BotRunCycle", parameters);
        }

        private void PlayMorbotHitAnimation()
        {
            m_PlayedMorbotHitAnim = true;
            m_Morbot.PlayHitAnimation();
        }
    }
}
