/*
 * Plays a short timed reveal of the current mission icon. Show picks one target display, which is
 * either the regular mission display or the boss display whose index equals the completed boss
 * count. It hides the others, zeroes the target's alphas, turns on the white backlight and starts
 * the timer. Each time the timer finishes, OnTimerDone steps the state forward and restarts it, so
 * the phases run white screen, colour out, colour in, icon in, then NONE. Update sets the target's
 * alphas from the timer for the current phase.
 */
using RescueBots.Progression;
using UnityEngine;

namespace RescueBots.Scenes.DisasterMap
{
    public class ConsoleMissionDisplay : MonoBehaviour
    {
        /// <summary>
        /// Declaration order is the playback order, because OnTimerDone advances with ++. NONE must
        /// stay last so the sequence ends there.
        /// </summary>
        private enum eState
        {
            WHITE_SCREEN,
            FADE_OUT_COLOUR,
            FADE_IN_COLOUR,
            FADE_IN_ICON,
            NONE
        }

        /// <summary>
        /// Holds references to scene objects, so a copy such as m_TargetDisplay drives the same
        /// GameObject and sprites as the array element it came from.
        /// </summary>
        [System.Serializable]
        private struct sMissionDisplay
        {
            [SerializeField]
            private GameObject m_Root;
            [SerializeField]
            private LandanoSprite m_Backlight;
            [SerializeField]
            private LandanoSprite m_Icon;

            public void SetActive(bool isActive)
            {
                if (m_Root != null
                    &&  m_Root.activeSelf != isActive)
                {
                    m_Root.SetActive(isActive);
                }
            }

            /// <summary>
            /// A zero alpha also disables the renderer, so faded-out parts are not drawn at all;
            /// SetIconAlpha does the same.
            /// </summary>
            public void SetBackLightAlpha(float alpha)
            {
                if (m_Backlight != null)
                {
                    m_Backlight.MeshRenderer.enabled = (alpha > 0.0f);
                    m_Backlight.Alpha                = alpha;
                }
            }

            public void SetIconAlpha(float alpha)
            {
                if (m_Icon != null)
                {
                    m_Icon.MeshRenderer.enabled = (alpha > 0.0f);
                    m_Icon.Alpha                = alpha;
                }
            }
        }

        /// <summary>
        /// Length in seconds of each of the four phases.
        /// </summary>
        private const float TIMER_TIME = 0.13333334f;

        [SerializeField]
        private LandanoSprite m_WhiteBacklight;

        [SerializeField]
        private sMissionDisplay m_MissionDisplay;
        private sMissionDisplay m_TargetDisplay;

        [SerializeField]
        private sMissionDisplay[] m_BossDisplay = new sMissionDisplay[4];

        private Timer m_Timer        = new Timer(TIMER_TIME, false);

        private eState m_CurrentState = eState.NONE;

        private void Awake()
        {
            // Pausing is handled in Update instead, which returns before the timer advances.
            m_Timer.IsHandlingPauseManager = false;
            m_Timer.m_OnDone               = OnTimerDone;

            m_WhiteBacklight.MeshRenderer.enabled = false;

            m_MissionDisplay.SetActive(false);

            for (int i = 0; i < m_BossDisplay.Length; ++i)
            {
                m_BossDisplay[i].SetActive(false);
            }
        }

        private void Update()
        {
            if (PauseManager.Instance.IsPaused)
            {
                return;
            }

            m_Timer.Update();
            // Fraction of the current phase elapsed. For example, halfway through FADE_OUT_COLOUR
            // the backlight is at 0.5 and the icon at 0.75. WHITE_SCREEN has no case, so the
            // target keeps the zero alphas Show gave it.
            float ratio = m_Timer.TimeSpent / TIMER_TIME;

            switch (m_CurrentState)
            {
                case eState.FADE_OUT_COLOUR:
                {
                    m_TargetDisplay.SetBackLightAlpha(1.0f - ratio);
                    m_TargetDisplay.SetIconAlpha     (Mathf.LerpUnclamped(0.5f, 1.0f, ratio));

                    break;
                }
                case eState.FADE_IN_COLOUR:
                {
                    m_TargetDisplay.SetBackLightAlpha(ratio);
                    m_TargetDisplay.SetIconAlpha     (Mathf.LerpUnclamped(0.5f, 1.0f, ratio));

                    break;
                }
                case eState.FADE_IN_ICON:
                {
                    m_TargetDisplay.SetBackLightAlpha(1.0f);
                    m_TargetDisplay.SetIconAlpha     (ratio);

                    break;
                }
            }
        }

        public void Show(MissionData missionData)
        {
            // A reveal already running is not restarted; the call is dropped.
            if (m_CurrentState != eState.NONE)
            {
                return;
            }

            if (missionData.IsBossFight)
            {
                m_MissionDisplay.SetActive(false);

                int completedBosses = MissionManager.Instance.CompletedBossCount;
                for (int i = 0; i < m_BossDisplay.Length; ++i)
                {
                    // With two bosses beaten, index 2 becomes the target.
                    if (i == completedBosses)
                    {
                        m_TargetDisplay = m_BossDisplay[i];
                    }
                    else
                    {
                        m_BossDisplay[i].SetActive(false);
                    }
                }
            }
            else
            {
                m_TargetDisplay = m_MissionDisplay;
                for (int i = 0; i < m_BossDisplay.Length; ++i)
                {
                    m_BossDisplay[i].SetActive(false);
                }
            }

            m_TargetDisplay.SetActive(true);
            m_TargetDisplay.SetBackLightAlpha(0.0f);
            m_TargetDisplay.SetIconAlpha     (0.0f);

            m_CurrentState = eState.WHITE_SCREEN;

            m_WhiteBacklight.MeshRenderer.enabled = true;

            m_Timer.Start();
        }

        private void OnTimerDone()
        {
            // FADE_IN_ICON plus one lands on NONE, which ends the sequence.
            m_CurrentState++;

            switch(m_CurrentState)
            {
                case eState.FADE_OUT_COLOUR:
                case eState.FADE_IN_COLOUR:
                case eState.FADE_IN_ICON:
                {
                    m_Timer.Start();
                    break;
                }
                case eState.NONE:
                {
                    // Final values leave the white backlight off and the target fully visible,
                    // whatever the last frame's ratio was.
                    m_WhiteBacklight.MeshRenderer.enabled = false;

                    m_TargetDisplay.SetBackLightAlpha(1.0f);
                    m_TargetDisplay.SetIconAlpha     (1.0f);

                    break;
                }
            }
        }
    }
}
