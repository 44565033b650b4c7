/*
 * Holds the shared state of the laser minigame: the projectile controller, the laser arm, whether
 * the robot is enabled and how long it has been disabled. Initialize wires everything up and must
 * run before IntroComplete, which starts both controllers and enters the idle state. The
 * projectile controller reports completion through OnAllProjectilesDestroyed, which ends the
 * current state and fires the caller's callback once.
 */
using UnityEngine;
using Basalt.Common;
using Basalt.CommonTween;
using System;

namespace RescueBots.BumblebeeLaser
{
    public class BumblebeeLaserContext : CommonContext
    {
        // Config Keys
        private const string CONFIG_KEY_DISABLED_TIME = "LaserMinigameRobotDisabledTime";
        
        [SerializeField] private ProjectileController m_ProjectileController;
        [SerializeField] private LaserArmController m_ArmController;
        [Header("VO")]
        [SerializeField] private string m_IntroVOPath;
        
        private bool m_IsRobotEnabled;
        private float m_CurrentDisabledTime;
        private float m_TotalDisabledTime;

        /// <summary>
        /// Callback handed in by Initialize; it fires at most once and is then cleared.
        /// </summary>
        System.Action m_OnAllProjectilesDestroyed;

        public BumblebeeLaserState CurrentState
        {
            get { return m_CurrentState as BumblebeeLaserState; }
        }

        public ProjectileController ProjectileController
        {
            get { return m_ProjectileController; }
        }

        public LaserArmController ArmController
        {
            get { return m_ArmController; }
        }
        
        public bool IsRobotEnabled
        {
            get { return m_IsRobotEnabled; }
            set { m_IsRobotEnabled = value; }
        }

        public float CurrentDisabledTime
        {
            get { return m_CurrentDisabledTime; }
            set { m_CurrentDisabledTime = value; }
        }

        public float TotalDisabledTime
        {
            get { return m_TotalDisabledTime; }
            set { m_TotalDisabledTime = value; }
        }

        public bool IsLaserOnTargetSFXPlaying
        {
            get; set;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            m_OnAllProjectilesDestroyed = null;
        }

        public virtual void Initialize(System.Action onAllProjectilesDestroyed, HumanBuilder.eThemeKeys[] humanThemes)
        {
            // Init runs first. The states' Initialize calls come later so they can read the arm
            // and the projectile controller from this context. Every entry in m_States must be a
            // BumblebeeLaserState, or the cast throws.
            Init();
            m_IsRobotEnabled = true;
            m_OnAllProjectilesDestroyed = onAllProjectilesDestroyed;
            m_ArmController.Init(0f);

            if (m_ProjectileController != null)
            {
                m_ProjectileController.Initialize(OnAllProjectilesDestroyed, humanThemes);
            }

            // Disabled duration read from configuration; it is 1 second when the key is absent.
            m_TotalDisabledTime = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_DISABLED_TIME, 1f);

            for (int i = 0; i < m_States.Count; i++)
            {
                ((BumblebeeLaserState)m_States[i]).Initialize();
            }

            m_ArmController.EnableLaser(false);
        }

        /// <summary>
        /// Passes a hit to the active state. The base state ignores it, so only states derived from
        /// the attacking state react.
        /// </summary>
        public void DisableRobot()
        {
            if (CurrentState != null)
            {
                CurrentState.DisableRobot();
            }
        }

        public void IntroComplete()
        {
			VOController.sVOInfo voInfo = new VOController.sVOInfo(m_IntroVOPath);
			VOController.Instance.PlayVO(voInfo);

            m_ArmController.StartMinigame();
            m_ProjectileController.StartMinigame();
            // The cast after the switch requires the idle id to map to a BumblebeeLaserIdleState;
            // OnMinigameStarted then makes its hand hint due at once.
            SetCurrentState(eBumblebeeLaserStateId.IDLE_STATE);

            ((BumblebeeLaserIdleState)m_CurrentState).OnMinigameStarted();
        }

        /// <summary>
        /// Ends the active state first so the laser sounds stop, then fires the caller's callback
        /// and clears it, so a second report does nothing.
        /// </summary>
        protected void OnAllProjectilesDestroyed()
        {
            ((BumblebeeLaserState)m_CurrentState).EndMinigame();

            if (m_OnAllProjectilesDestroyed != null)
            {
                m_OnAllProjectilesDestroyed();
                m_OnAllProjectilesDestroyed = null;
            }
        }
    }
}
