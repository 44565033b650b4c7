/*
 * Waits for the player to touch. After a configured time without touches it shows a hand hint, and
 * the first touch or drag stops the hint and hands over to the moving state. The laser keeps
 * firing through the inherited UpdateState.
 */
using UnityEngine;
using Basalt.Common;
using Basalt.CommonTween;

namespace RescueBots.BumblebeeLaser
{
    public class BumblebeeLaserIdleState : BumblebeeLaserAttackingState
    {
        private const string CONFIG_KEY_HINT_TIME = "LaserMinigameHandHintInactivityTime";
        private const float DEFAULT_KEY_HINT_TIME = 5f;

        [SerializeField] private LaserHandHint m_LaserHandHint;

        private float m_InactivityTime;
        private float m_CurrentInactiveTime;

        private bool m_IsPlayingHint;

        public override void Initialize()
        {
            base.Initialize();
            m_LaserHandHint.Initialize();
            // Seconds without input before the hint appears; it is 5 when the key is missing.
            m_InactivityTime = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_HINT_TIME, DEFAULT_KEY_HINT_TIME);
        }

        public override void OnBegin()
        {
            base.OnBegin();

            m_IsPlayingHint = false;
            m_CurrentInactiveTime = 0f;
        }

        public override void UpdateState()
        {
            base.UpdateState();

            // Once the hint starts, the timer stops. It restarts only when OnBegin runs on the
            // next entry.
            if (!m_IsPlayingHint)
            {
                m_CurrentInactiveTime += Time.deltaTime;

                if (m_CurrentInactiveTime > m_InactivityTime)
                {
                    m_IsPlayingHint = true;
                    m_CurrentInactiveTime = 0f;
                    m_LaserHandHint.StartHint();
                }
            }
        }

        public override void OnTouchBegan(TouchEvent evt)
        {
            base.OnTouchBegan(evt);

            // Set even while the robot is disabled, so a touch still leaves idle.
            m_IsDone = true;
            m_LaserHandHint.StopHint();
        }

        public override void OnTouchMoved(TouchEvent evt)
        {
            base.OnTouchMoved(evt);

            m_IsDone = true;
            m_LaserHandHint.StopHint();
        }

        public override string GetNextStateId()
        {
            return eBumblebeeLaserStateId.MOVING_STATE;
        }

        /// <summary>
        /// Presets the timer to the threshold, so the first update after the intro passes it and
        /// the hint shows right away.
        /// </summary>
        public void OnMinigameStarted()
        {
            m_CurrentInactiveTime = m_InactivityTime;
        }
    }
}
