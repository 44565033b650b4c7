/*
 * Outro state that plays the payoff animation on the prime animator, stops the background scroll
 * once 70 percent of that clip's length has passed, and finishes when the clip's end callback
 * fires.
 */
using System.Collections;
using TelraTia.LandanoAnimations;
using UnityEngine;

namespace RescueBots.ZalvimexPrimeDodge
{
    public class DodgeOutro : MinigameOutroState
    {
        #region Constants
        const string PRIME_PAYOFF_ANIM = "Payoff";
        #endregion

        private float m_CurrentTime;
        private float m_StopBackgroundTime;
        private bool m_IsBackgroundStopped;

        public override void OnBegin()
        {
            base.OnBegin();
            // The cast requires the context's MinigameController to be a DodgeController.
            DodgeController dodgeController = (DodgeController)m_MinigameContext.MinigameController;
            // Example: a 2 second payoff clip gives a stop time of 2 * 0.7 = 1.4 seconds.
            m_StopBackgroundTime =
                dodgeController.ZalvimexPrimeContext.PrimeAnimator.GetAnimationClipLength(PRIME_PAYOFF_ANIM)*0.7f;

            Hashtable parameters = new Hashtable();
            System.Action<string> onAnimationDone = OnAnimationDone;
            parameters.Add(LandanoAnimator.eAnimationParameters.CLIP_ENDED_CALLBACK, onAnimationDone);
            parameters.Add(LandanoAnimator.eAnimationParameters.WRAP_MODE, WrapMode.ClampForever);
            dodgeController.ZalvimexPrimeContext.PrimeAnimator.Play(PRIME_PAYOFF_ANIM, parameters);
        }

        public override void UpdateState()
        {
            base.UpdateState();
            m_CurrentTime += Time.deltaTime;
            if (!m_IsBackgroundStopped && m_CurrentTime > m_StopBackgroundTime)
            {
                // The flag makes the zero-speed call happen once instead of every frame after the
                // stop time.
                m_IsBackgroundStopped = true;
                ((DodgeController)m_MinigameContext.MinigameController).UpdateBackgroundSpeed(0.0f);
            }
        }

        private void OnAnimationDone(string anim)
        {
            m_IsDone = true;
        }
    }
}
