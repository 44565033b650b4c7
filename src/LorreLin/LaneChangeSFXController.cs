using System.Collections.Generic;
using UnityEngine;

namespace LorreLin
{
    /// <summary>
    /// Picks a lane-change sound from how far the touch travelled since the last turn or stop.
    /// </summary>
    public class LaneChangeSFXController : MonoBehaviour
    {

        [Header("SFX")]
        [SerializeField]
        private AudioClip m_BigLaneChangeSFX;

        [SerializeField]
        private List<AudioClip> m_SmallLaneChangeSFX = new List<AudioClip>();
        private AudioClip m_NextSFXToPlay;

        [SerializeField]
        private float m_SmallLaneChangeThreshold;
        [SerializeField]
        private float m_LargeLaneChangeThreshold;

        private Timer m_SFXTimer = new Timer(0.0f, false);

        private float m_InitialPosition;
        private float m_LastPosition;

        /// <summary>
        /// Touch moves of 5 units or less count as standing still.
        /// </summary>
        private float MIN_TOUCH_DELTA = 5.0f;

        private bool m_GoingRight;

        private bool m_IsMoving;

        /// <summary>
        /// Plays the sound for the distance from the previous origin first, then makes this
        /// position the new origin.
        /// </summary>
        public void SetInitialPosition(float xPosition)
        {
            PlayLaneChangeSFX(xPosition);

            m_InitialPosition = xPosition;
        }

        /// <summary>
        /// A sound fires only when the direction flips or movement stops, not on every move.
        /// </summary>
        public void OnTouchPositionMove(float xPosition)
        {
            // check if we moved enough for a direction change
            if (Mathf.Abs(m_LastPosition - xPosition) > MIN_TOUCH_DELTA)
            {
                m_IsMoving = true;

                // if we are going right
                if (m_LastPosition < xPosition)
                {
                    // if we were going left
                    if (!m_GoingRight)
                    {
                        // change direction
                        m_GoingRight = true;
                        OnDirectionChanged(xPosition);
                    }
                }
                else // if we are going left
                {
                    // if we were going right
                    if (m_GoingRight)
                    {
                        // change direction
                        m_GoingRight = false;
                        OnDirectionChanged(xPosition);
                    }
                }

                // keep track of our last position
                m_LastPosition = xPosition;
            }
            else if (m_IsMoving)
            {
                m_IsMoving = false;

                // if we stopped ( dir = 0 -> default )
                OnDirectionChanged(xPosition);
            }
            
        }

        /// <summary>
        /// Beyond the large threshold the big clip plays; between the two thresholds a random small
        /// clip plays; at or below the small threshold nothing plays.
        /// </summary>
        public void PlayLaneChangeSFX(float xPosition)
        {
            // big change
            if (Mathf.Abs(xPosition - m_InitialPosition) > m_LargeLaneChangeThreshold)
            {
                m_NextSFXToPlay = m_BigLaneChangeSFX;              
            }
            // smaller change
            else if (Mathf.Abs(xPosition - m_InitialPosition) > m_SmallLaneChangeThreshold)
            {
                // This throws if m_SmallLaneChangeSFX is empty.
                m_NextSFXToPlay = m_SmallLaneChangeSFX[UnityEngine.Random.Range(0, m_SmallLaneChangeSFX.Count)];
            }
            // tiny change -> do not play sound

            if (m_NextSFXToPlay != null)
            {
                AudioManager.Instance.PlaySFX(m_NextSFXToPlay);
                m_SFXTimer.Start(m_NextSFXToPlay.length);
                // The choice is cleared so a later tiny move does not replay the last sound.
                m_NextSFXToPlay = null;
            }
        }

        /// <summary>
        /// Plays the sound once for the distance from the origin, then makes this position the
        /// new origin.
        /// </summary>
        private void OnDirectionChanged(float xPosition)
        {
            PlayLaneChangeSFX(xPosition);

            m_InitialPosition = xPosition;
        }

    }
}
