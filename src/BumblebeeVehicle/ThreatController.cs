/*
 * Moves a threat visual along x between a start transform and an end transform, and raises a bump
 * callback when its edge reaches the car's position. After Initialize, a delay timer holds the
 * threat still. When the timer fires, Update moves the threat forward at a config-driven rate, or
 * backward three times as fast while the vehicle controller is resetting speed. Reaching the start
 * clears the bump state and, during a reset, arms a 1.5-second wait. A looping sound's volume is
 * set from how far the edge has travelled toward the end.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace BumblebeeVehicle
{
    public class ThreatController : MonoBehaviour
    {
        private const string CONFIG_KEY_FORWARD_SPEED_FACTOR = "NitroMinigameThreatSpeed";
        private const float DEFAULT_SPEED_FACTOR = 500f;

        private const string CONFIG_KEY_THREAT_START_TIME = "NitroMinigameThreatStartTime";
        private const int DEFAULT_THREAT_START_TIME = 5;

        private const string NITRO_THREAT_LOOPING_SFX = "NITRO_THREAT_LOOPING_SFX";

        [Header("Visuals")]
        [SerializeField]
        private Transform m_ThreatVisual;

        [SerializeField]
        private Transform m_ThreatEdgePosition;

        [SerializeField]
        private string m_AnimationName;

        [Header("Targets")]
        [SerializeField]
        private Transform m_StartPosition;

        [SerializeField]
        private Transform m_EndPosition;

        [SerializeField]
        private Transform m_CarPosition;

        BumblebeeVehicleController m_Controller;
        private Action m_OnThreatBump;
        /// <summary>
        /// Null until Initialize; Update ticks it only while the threat has not begun.
        /// </summary>
        private Timer m_ThreatStartTimer;

        private Vector3 m_NewPos;

        private float m_ThreatSpeedFactor = 1f;
        float m_ThreatSpeed;
        float m_ThreatDirection;
        bool m_IsBumped;
        bool m_IsBegun;

        [Header("SFX")]
        [SerializeField]
        private AudioClip m_StartLoopSFX;
        [SerializeField]
        private AudioClip m_LoopingSFX;
        [SerializeField]
        private AudioClip m_EndLoopSFX;
        [SerializeField]
        private MinMaxFloat m_LoopingSFXVolumeRange;

        Vector3 m_Start;

        [SerializeField]
        List<Animator> m_ThreatAnimators = new List<Animator>();

        private void Start()
        {
            foreach (Animator animator in m_ThreatAnimators)
            {
                // Random normalized start times keep several threat animators out of step.
                animator.Play(m_AnimationName, 0, UnityEngine.Random.value);
            }
        }

        // Update
        private void Update()
        {
            if (!PauseManager.Instance.IsPaused)
            {
                if (m_IsBegun)
                {
                    MoveToPosition();
                    CheckForBump();
                }
                else if (m_ThreatStartTimer != null)
                {
                    m_ThreatStartTimer.Update();
                }
            }
        }

        private void OnDestroy()
        {
            // StopLoopingSFX checks that the AudioManager still exists, so this is safe to reach
            // during teardown ordering.
            StopLoopingSFX();
        }

        public void Initialize(Action onThreatBump)
        {
            m_Controller = BumblebeeVehicleController.CastedInstance;
            m_OnThreatBump = onThreatBump;

            LoadConfigurationsValues();

            m_ThreatVisual.position = m_StartPosition.position;

            // The edge position at Initialize is the zero point of the volume calculation.
            m_Start = m_ThreatEdgePosition.position;

            DelayThreat(ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_THREAT_START_TIME, DEFAULT_THREAT_START_TIME));

            //start the looping sfx
            AudioManager.Instance.PlayLoopingSFX(NITRO_THREAT_LOOPING_SFX,
            m_StartLoopSFX,
            m_LoopingSFX,
            m_EndLoopSFX, 1.0f, false);
        }

        public void StopLoopingSFX()
        {
            if (!AudioManager.IsInstanceNull)
            {
                AudioManager.Instance.SetLoopingSFXVolume(NITRO_THREAT_LOOPING_SFX, 1.0f);
                AudioManager.Instance.StopLoopingSFX(NITRO_THREAT_LOOPING_SFX, false);
            }
        }

        public void DelayThreat(float delayTime)
        {
            // Freezes movement and replaces any pending timer; m_IsBegun becomes true only when
            // the new timer finishes.
            m_IsBegun = false;

            m_ThreatStartTimer = new Timer(delayTime);
            m_ThreatStartTimer.m_OnDone = () => { m_IsBegun = true; };
            m_ThreatStartTimer.Start();
        }

        void MoveToPosition()
        {
            m_NewPos = m_ThreatVisual.position;

            // Move forward if not bumped, otherwise move backwards
            m_ThreatSpeed = m_Controller.MinSpeed + Mathf.Abs(m_Controller.MinSpeed - m_Controller.MaxSpeed) / 2f;
            m_ThreatDirection = (m_ThreatSpeed - m_Controller.CurrentSpeed) * Time.deltaTime * m_Controller.m_GlobalTimeScale;
            // The step depends only on the reset flag: with factor 500, scale 1 and a 0.02 s
            // frame, it is +10 units, or -30 while resetting.
            m_ThreatDirection = (m_Controller.IsResettingSpeed ? -3 : 1) * Time.deltaTime * m_Controller.m_GlobalTimeScale * m_ThreatSpeedFactor;
            if (m_ThreatDirection > 0 && !m_IsBumped)
            {
                m_NewPos.x += m_ThreatDirection;
                if (m_NewPos.x > m_EndPosition.position.x)
                {
                    m_NewPos.x = m_EndPosition.position.x;
                }
            }
            else
            {
                // After a bump, a positive step is flipped, so the threat retreats at the forward
                // rate until it reaches the start.
                if (m_ThreatDirection > 0)
                {
                    m_ThreatDirection *= -1;
                }
                m_NewPos.x += m_ThreatDirection;
            }

            // Backward steps stop exactly at the start x, which is what lets the arrival check
            // below succeed.
            m_NewPos.x = Mathf.Clamp(m_NewPos.x, m_StartPosition.position.x, m_EndPosition.position.x);
            m_ThreatVisual.position = m_NewPos;

            if (Mathf.Approximately(m_StartPosition.position.x, m_ThreatVisual.position.x))
            {
                // Clearing the bump state lets a later approach fire the callback again.
                m_IsBumped = false;
                if (m_Controller.IsResettingSpeed)
                {
                    // While the reset lasts, the threat cannot move off the start, so this wait
                    // repeats every 1.5 s.
                    DelayThreat(1.5f);
                }
            }

            //modify the vol
            float percent = Mathf.Clamp01((m_ThreatEdgePosition.position.x - m_Start.x)/(m_EndPosition.position.x - m_Start.x));
            // The percent is 0 at the initial edge position and 1 at the end x, is eased by
            // CubeOut, and is then mapped between the minimum and maximum volumes.
            AudioManager.Instance.SetLoopingSFXVolume(NITRO_THREAT_LOOPING_SFX, Mathf.Lerp(m_LoopingSFXVolumeRange.Min, m_LoopingSFXVolumeRange.Max, InterpolateValue.CubeOut(percent, 1f, 0f)));
        }

        void CheckForBump()
        {
            if (!m_IsBumped)
            {
                // Compares the threat's leading edge, not the visual's pivot, with the car;
                // m_IsBumped makes the callback fire once per approach.
                if (m_ThreatEdgePosition.position.x >= m_CarPosition.position.x)
                {
                    m_IsBumped = true;

                    if (m_OnThreatBump != null)
                    {
                        m_OnThreatBump();
                    }
                }
            }
        }

        private void LoadConfigurationsValues()
        {
            m_ThreatSpeedFactor = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_FORWARD_SPEED_FACTOR, DEFAULT_SPEED_FACTOR);
        }
    }
}
