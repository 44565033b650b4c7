/*
 * A turbine charges while the laser stays on it. Its green glow follows a curve until it powers
 * up; it then reports to its controller, fades its red glow and stays on for a random reset time
 * before powering down. LateUpdate does all the timing from IsTargeted, which the laser state sets
 * each frame. Charge built before powering up drains again when the laser leaves, and a turbine
 * whose CanPowerDown is cleared stays on for good.
 */
using TelraTia.LandanoAnimations;
using System;
using System.Collections;
using UnityEngine;

namespace RescueBots.BumblebeeLaser
{
    public class Turbine : Projectile
    {
        private const float RED_GLOW_FADE_OUT_TIME = 0.15f;

        [SerializeField] private LandanoSprite m_GreenGlow;
        [SerializeField] private LandanoSprite m_RedGlow;
        [SerializeField] private AnimationCurve m_GlowAnimationCurve;

        [Space]
        [SerializeField] private LandanoAnimator m_PowerUpAnim;
        [SerializeField] private AudioClip m_PowerUpClip;
        [SerializeField] private LandanoAnimator m_PowerDownAnim;
        [SerializeField] private AudioClip m_PowerDownClip;

        private float m_MinResetTime;
        private float m_MaxResetTime;
        private float m_PowerUpTime;
        private float m_ResetTime;
        private float m_CurrentResetTime;
        private float m_CurrentRedFadeOutTime;
        private bool m_FadeOutRed;
        private bool m_IsPoweredUp;
        private bool m_CanPowerDown;
        private bool m_IsPlayingPowerUpAnim;
        private Action<Turbine> m_OnPoweredUp;

        public bool CanPowerDown
        {
            get { return m_CanPowerDown; }
            set { m_CanPowerDown = value; }
        }

        private void LateUpdate()
        {
            // Nothing advances while paused, including the red fade and the charge and reset
            // timers.
            if (PauseManager.Instance.IsPaused)
            {
                return;
            }
            
            if (m_FadeOutRed)
            {
                // Red fades linearly over 0.15 s; after 0.075 s the alpha is 0.5.
                m_CurrentRedFadeOutTime += Time.deltaTime;
                m_RedGlow.Alpha = Mathf.Clamp01(1f - m_CurrentRedFadeOutTime / RED_GLOW_FADE_OUT_TIME);
                if (m_RedGlow.Alpha == 0f)
                {
                    m_FadeOutRed = false;
                }
            }

            // Targeting counts only while the power-down animation is not playing. Once that
            // animation runs, the else branch keeps counting toward the reset even under the
            // laser.
            if (IsTargeted && !m_PowerDownAnim.IsPlaying())
            {
                // Stops any power-down sound as soon as the laser is back on.
                AudioManager.Instance.StopSFX(m_PowerDownClip);

                // A turbine that is already powered ignores the laser, and its reset timer does
                // not advance while it is targeted.
                if (!m_IsPoweredUp)
                {
                    PlayPowerUpAnim();
                    CurrentTargetedTime += Time.deltaTime;
                    // The glow follows the curve over the charge ratio: with a 2 s power-up time
                    // and 1 s of targeting, the curve is read at 0.5.
                    m_GreenGlow.Alpha = m_GlowAnimationCurve.Evaluate(CurrentTargetedTime / m_PowerUpTime);

                    // The check is strictly greater, so the turbine powers up on the first frame
                    // past the power-up time.
                    if (CurrentTargetedTime > m_PowerUpTime)
                    {
                        PowerUp();
                        StopPowerUpAnim();
                    }
                }
            }
            else
            {
                // With CanPowerDown false, nothing here runs: a powered turbine never resets and
                // an unpowered one keeps its charge.
                if (CanPowerDown)
                {
                    // Charge drains at one second per second, clamped at zero.
                    CurrentTargetedTime = Mathf.Clamp(CurrentTargetedTime - Time.deltaTime, 0f, CurrentTargetedTime);
                    if (m_IsPoweredUp)
                    {
                        m_CurrentResetTime += Time.deltaTime;
                        // The warning animation and sound start at 80% of the reset time; with a 5
                        // s reset time, that is after 4 s.
                        if (!m_PowerDownAnim.IsPlaying() && m_CurrentResetTime / m_ResetTime > 0.8f)
                        {
                            m_PowerDownAnim.PlayDefaultAnimation();
                            if(!AudioManager.Instance.IsSFXPlaying(m_PowerDownClip))
                            {
                                AudioManager.Instance.PlaySFX(m_PowerDownClip);
                            }
                        }
                        if (m_CurrentResetTime >= m_ResetTime)
                        {
                            Reset();
                        }
                    }
                    else
                    {
                        // The green glow falls by one alpha unit per second.
                        if (m_GreenGlow.Alpha != 0f)
                        {
                            m_GreenGlow.Alpha = Mathf.Clamp01(m_GreenGlow.Alpha -= Time.deltaTime);
                        }
                    }
                }

                // Leaving the laser cancels the charging animation.
                if(m_IsPlayingPowerUpAnim)
                {
                    StopPowerUpAnim();
                }
            }
        }

        /// <summary>
        /// Calls the base Initialize under the current parent with a zero offset and the given id,
        /// then draws a first random reset time.
        /// </summary>
        public void Initialize(float powerUpTime, float minResetTime, float maxResetTime, Action<Turbine> onPoweredUp, int id)
        {
            Initialize(transform.parent, Vector3.zero, id);

            m_IsEnabled = true;
            m_CanPowerDown = true;
            m_PowerUpTime = powerUpTime;
            m_MinResetTime = minResetTime;
            m_MaxResetTime = maxResetTime;
            SetResetTime();
            m_OnPoweredUp = onPoweredUp;
            m_GreenGlow.Alpha = 0f;

            m_PowerDownAnim.PlayDefaultAnimation();
            m_PowerDownAnim.Stop();
        }

        /// <summary>
        /// Notifies the controller first, so it can clear CanPowerDown within this frame. A new
        /// reset time is then drawn, so each powered period lasts a different length.
        /// </summary>
        private void PowerUp()
        {
            if (m_OnPoweredUp != null)
            {
                m_OnPoweredUp(this);
            }

            m_FadeOutRed = true;
            m_IsPoweredUp = true;
            m_GreenGlow.Alpha = 1f;
            m_CurrentRedFadeOutTime = 0f;
            SetResetTime();
            AudioManager.Instance.PlaySFX(m_PowerUpClip);
        }

        /// <summary>
        /// Shows red at full and green off, ready to charge again.
        /// </summary>
        private void Reset()
        {
            m_CurrentResetTime = 0f;
            m_IsPoweredUp = false;
            m_GreenGlow.Alpha = 0f;
            m_RedGlow.Alpha = 1f;
        }

        /// <summary>
        /// The flag makes the start clip play once per charge; when that clip ends, the callback
        /// switches to the looping clip.
        /// </summary>
        private void PlayPowerUpAnim()
        {
            if (!m_IsPlayingPowerUpAnim)
            {
                m_IsPlayingPowerUpAnim = true;

                Hashtable paramTable = new Hashtable();

                Action<string> action = PlayLoopingPowerUpAnim;
                paramTable.Add(LandanoAnimator.eAnimationParameters.CLIP_ENDED_CALLBACK, action);
                m_PowerUpAnim.Play(POWER_UP_START_ANIM, paramTable);
            }
        }

        private void PlayLoopingPowerUpAnim(string lastAnim)
        {
            Hashtable paramTable = new Hashtable();
            paramTable.Add(LandanoAnimator.eAnimationParameters.WRAP_MODE, WrapMode.Loop);
            m_PowerUpAnim.Play(POWER_UP_LOOP_ANIM, paramTable);
        }

        private void StopPowerUpAnim()
        {
            m_IsPlayingPowerUpAnim = false;
            m_PowerUpAnim.Play(POWER_UP_STOP_ANIM);
        }

        /// <summary>
        /// Float Random.Range returns a value between min and max inclusive, such as 4 to 8 s with
        /// the defaults.
        /// </summary>
        private void SetResetTime()
        {
            m_ResetTime = UnityEngine.Random.Range(m_MinResetTime, m_MaxResetTime);
        }
    }
}
