/*
 * Shows a rapid-tap hint and hides it once the player taps quickly enough, then brings it back
 * after a pause in tapping or after speed drops below max. Initialize starts the hint. While the
 * hint plays, Update advances only the tap timer, and each time it expires the tap count resets.
 * While the hint is hidden, Update advances the idle and speed timers, and both route their
 * completion to OnIdleTimerDone, which restarts the hint. Disable nulls all timers, so Update and
 * OnTap stop doing anything after it.
 */
using UnityEngine;

namespace BumblebeeVehicle
{
    public class HintController : MonoBehaviour
    {
        [SerializeField]
        private RapidTapHint m_TapHint;

        /// <summary>
        /// Delay in seconds with no taps, or after speed drops below max, before the hint returns;
        /// both the idle and speed timers use it.
        /// </summary>
        private const float HINT_IDLE_TIME = 5f;
        //The duration in which the tap times are considred for the hint
        private const float TAP_TIME = 1f;
        //The count of consecutive taps in TAP_TIME duration for removing the hint
        private const int TAP_COUNT = 5;


        private Timer m_IdleTimer = new Timer(HINT_IDLE_TIME);
        private Timer m_TapTimer = new Timer(TAP_TIME);
        /// <summary>
        /// Shares OnIdleTimerDone with the idle timer, so it restarts the hint when speed has
        /// stayed below max for HINT_IDLE_TIME seconds.
        /// </summary>
        private Timer m_SpeedTimer = new Timer(HINT_IDLE_TIME);

        private int m_CurrentTapCount;
        private bool m_IsHintPlaying = false;

        private void Update()
        {
            if (!PauseManager.Instance.IsPaused)
            {
                // Only one set of timers runs at a time: tap counting while the hint shows, idle
                // and speed waits while it is hidden.
                if (m_IsHintPlaying)
                {
                    if (m_TapTimer != null)
                    {
                        m_TapTimer.Update();
                    }
                }
                else
                {
                    if (m_IdleTimer != null)
                    {
                        m_IdleTimer.Update();
                    }

                    if(m_SpeedTimer != null)
                    {
                        m_SpeedTimer.Update();
                    }
                }
            }
        }

        public void Initialize()
        {
            m_IdleTimer.m_OnDone = OnIdleTimerDone;
            m_TapTimer.m_OnDone = OnTapTimerDone;
            m_SpeedTimer.m_OnDone = OnIdleTimerDone;

            m_TapHint.StartHint();
            m_IsHintPlaying = true;
        }

        public void OnTap()
        {
            if (m_TapTimer != null && m_IdleTimer != null)
            {
                // Taps count only when the idle timer is not running. A tap made during the idle
                // wait just restarts the tap timer.
                if (m_IdleTimer.IsDone || !m_IdleTimer.IsStarted)
                {
                    m_CurrentTapCount++;

                    // The count must exceed TAP_COUNT, so the sixth tap stops the hint. Each
                    // counted tap restarts the one-second tap timer, so the taps must each come
                    // within TAP_TIME of the previous one or the count resets to zero.
                    if (m_CurrentTapCount > TAP_COUNT)
                    {
                        m_TapHint.StopHint();
                        m_IsHintPlaying = false;
                    }
                    else
                    {
                        m_TapTimer.Restart();
                    }
                }
                else
                {
                    m_TapTimer.Restart();
                }

                // While the hint is hidden, every tap pushes the idle deadline back by
                // HINT_IDLE_TIME.
                if (!m_IsHintPlaying)
                {
                    m_IdleTimer.Restart();
                }
            }
        }

        public void OnSpeedChange(bool isBelowMaxSpeed)
        {
            if(isBelowMaxSpeed)
            {
                if(!m_IsHintPlaying)
                {
                    if (!m_SpeedTimer.IsStarted)
                    {
                        m_SpeedTimer.Start();
                    }
                }
            }
            else
            {
                // Reaching max speed cancels any pending speed wait and hides the hint at once.
                m_SpeedTimer.Stop();
                m_TapHint.StopHint();
                m_IsHintPlaying = false;
            }
        }

        public void Disable()
        {
            m_IdleTimer.Stop();
            m_IdleTimer = null;

            m_TapTimer.Stop();
            m_TapTimer = null;

            m_SpeedTimer.Stop();
            m_SpeedTimer = null;

            m_TapHint.StopHint();
        }

        private void OnIdleTimerDone()
        {
            m_TapHint.StartHint();
            m_IsHintPlaying = true;
            // The speed timer is stopped here so it cannot fire a second start once the hint is
            // already back.
            m_SpeedTimer.Stop();
        }

        private void OnTapTimerDone()
        {
            m_CurrentTapCount = 0;
        }
    }
}
