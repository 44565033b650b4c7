using System.Collections.Generic;
using UnityEngine;

namespace RescueBots.BumblebeeLaser
{
    /// <summary>
    /// Laser hand hint gesture moving between a list of points
    /// </summary>
    public class LaserHandHint : MonoBehaviour
    {
        /* CONSTANTS */

        private const string TAP_HINT_VO                        = "TUTO_BL_LIFT_03";
        private const float TOTAL_HINT_TIME                     = 4f;  // then hand hint duration
        private const float DEFAULT_KEY_HINT_TIME               = 5f;  // needs 5 seconds before playing hint
        private const float QUADRANT_SLERP_TIME                 = 0.75f;
        private const float CYCLE_COOLDOWN_TME                  = 1f;
        private const float HINT_VO_COOLDOWN                    = 5f;

        /* MEMBERS */

        [SerializeField]
        private HandTapHint m_HandTapHint;                      // tap hint component
        [SerializeField]
        private Transform m_HintAnimationAnchor;                // anchor of the hint animation which is moved gradually from point to point
        [SerializeField]
        private List<Transform> m_InterpolationPoints;          // slerp positions from each point to point (which represent where we'd like the highlight to appear at UNITY UI space coordinates)

        private Vector3 m_NextPosition;                         // the next position to lerp towards
        private float m_CurrentTime;                            // the current time of the animation
        private float m_HintVOTime;                             // the hint vo time
        private int m_NextRotationIndex;                        // the next position in the list we are lerping towards
        private int m_CurrentRotationIndex;                     // the current position in the list we're lerping from
        private bool m_IsPlayingHint;                           // flag set to true when the hint is playing
        private bool m_IsOnCooldown;                            // flag set to true when there is a cooldown for the hint

        private VOController.sVOInfo m_VOInfo;

        /* INTERFACE */

        /// <summary>
        /// Increments the current time each update and controls end of animation cycles
        /// </summary>
        void Update()
        {
            if (PauseManager.Instance.IsPaused)
                return;

            m_HintVOTime                    += Time.deltaTime;
            m_CurrentTime                   += Time.deltaTime;

            if (m_IsPlayingHint)
            {
                // slerps from current point to end point
                m_NextPosition = Vector3.Slerp(m_InterpolationPoints[m_CurrentRotationIndex].position, m_InterpolationPoints[m_NextRotationIndex].position, m_CurrentTime / QUADRANT_SLERP_TIME);
                m_NextPosition.z = m_HintAnimationAnchor.position.z;
                m_HintAnimationAnchor.position = m_NextPosition;

                if (m_CurrentTime > QUADRANT_SLERP_TIME)
                {
                    m_CurrentTime = 0f;
                    // Both indices advance together and wrap, so with 4 points the legs go 0→1,
                    // 1→2, 2→3, 3→0.
                    m_NextRotationIndex = (m_NextRotationIndex + 1) % m_InterpolationPoints.Count;    // increment next rotation index
                    m_CurrentRotationIndex = (m_CurrentRotationIndex + 1) % m_InterpolationPoints.Count; // increment current rotation index
                    // When the current index wraps back to 0, the hand has completed a full loop
                    // and rests for CYCLE_COOLDOWN_TME before restarting.
                    if (m_CurrentRotationIndex == 0) // perform a cooldown once we've gone through a full cycle of the points
                    {                        
                        m_IsOnCooldown = true;
                        m_IsPlayingHint = false;
                        m_HandTapHint.StopHint();
                    }
                }
            }
            else if (m_IsOnCooldown && m_CurrentTime > CYCLE_COOLDOWN_TME)
            {
                m_CurrentTime = 0f;
                StartHint();
            }
        }

        /// <summary>
        /// Initialize the hint from the laser context
        /// </summary>
        public void Initialize()
        {
            m_VOInfo = new VOController.sVOInfo(TAP_HINT_VO);
            m_VOInfo.m_IsForced = false;
            m_VOInfo.m_IsQueued = true;
            // Starting at the cooldown value lets the voice line play on the first StartHint, once
            // more than 5 seconds have built up.
            m_HintVOTime = HINT_VO_COOLDOWN;

        }

        /// <summary>
        /// Starts the hint from the first interpolation point and plays the hint vo if its cooldown has passed
        /// </summary>
        public void StartHint()
        {
            m_IsOnCooldown                  = false;
            m_NextRotationIndex             = 1;
            m_CurrentRotationIndex          = 0;
            // Needs at least two points, because index 1 is read on the next update.
            m_NextPosition                  = m_InterpolationPoints[0].position;
            m_NextPosition.z                = m_HintAnimationAnchor.position.z;
            m_HintAnimationAnchor.position  = m_NextPosition;

            m_HandTapHint.m_OnTapDone = OnHandHintTapDone;
            // The hand stays still until the tap animation reports done; OnHandHintTapDone then
            // starts the movement.
            m_HandTapHint.StartHint(m_HintAnimationAnchor.position);

            if (m_HintVOTime > HINT_VO_COOLDOWN)
            {
                m_HintVOTime = 0f;
                VOController.Instance.PlayVO(m_VOInfo, null);
            }

        }

        /// <summary>
        /// Stops the hint
        /// </summary>
        public void StopHint()
        {
            m_IsPlayingHint                 = false;
            m_IsOnCooldown                  = false;

            m_HandTapHint.StopHint();
        }

        private void OnHandHintTapDone()
        {
            m_CurrentTime               = 0f;
            m_IsPlayingHint             = true;
        }
    }
}
