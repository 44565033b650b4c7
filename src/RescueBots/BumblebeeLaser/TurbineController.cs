/*
 * Counts turbine power-ups toward a configured total and ends the game when that total is reached.
 * Each power-up advances the progress bar, and the last few lock their turbine on. Reaching the
 * total forces every turbine to read as targeted and fires the callback stored by Initialize once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RescueBots.BumblebeeLaser
{
    public class TurbineController : ProjectileController
    {
        private const string CONFIG_KEY_TURBINE_POWER_UP_TIME = "LaserMinigameTurbinePowerUpTime";
        private const string CONFIG_KEY_TURBINE_MIN_RESET_TIME = "LaserMinigameTurbineMinResetTime";
        private const string CONFIG_KEY_TURBINE_MAX_RESET_TIME = "LaserMinigameTurbineMaxResetTime";
        private const string CONFIG_KEY_NB_TURBINE_REQUIRED = "LaserMinigameTurbineNbNeededToPowerUp";

        private const float DEFAULT_TURBINE_POWER_UP_TIME = 2f;
        private const float DEFAULT_TURBINE_MIN_RESET_TIME = 4f;
        private const float DEFAULT_TURBINE_MAX_RESET_TIME = 8f;
        private const int DEFAULT_NB_TURBINE_REQUIRED = 10;

        private const string FIRST_TURBINE_POWERED_UP_VO = "TUTO_BO_SONAR_CHEER";

        [SerializeField] private List<Turbine> m_Turbines;

        private int m_NbTurbinesPoweredUp;
        private int m_NbTurbineRequiredToPowerUp;

        private bool m_AllTurbinesPowered;
        private bool m_HasPlayedPoweredUpVO;

        System.Action m_OnAllTurbinesPowered;

        /// <summary>
        /// Overridden with an empty body, so the base controller does no per-frame work here.
        /// </summary>
        protected override void LateUpdate() { }

        protected override void OnDestroy()
        {
            m_OnAllTurbinesPowered = null;
        }

        public override void Initialize(System.Action onAllTurbinesPowered, HumanBuilder.eThemeKeys[] humanThemes)
        {
            m_OnAllTurbinesPowered = onAllTurbinesPowered;
            // Power-ups needed, 10 by default. Power-up events are counted, not turbines, so one
            // turbine powering up twice counts twice.
            m_NbTurbineRequiredToPowerUp = ConfigurationManager.Instance.GetIntValue(CONFIG_KEY_NB_TURBINE_REQUIRED, DEFAULT_NB_TURBINE_REQUIRED);
            float turbinePowerUpTime = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_TURBINE_POWER_UP_TIME, DEFAULT_TURBINE_POWER_UP_TIME);
            float turbineMinResetTime = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_TURBINE_MIN_RESET_TIME, DEFAULT_TURBINE_MIN_RESET_TIME);
            float turbineMaxResetTime = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_TURBINE_MAX_RESET_TIME, DEFAULT_TURBINE_MAX_RESET_TIME);

            // The bar is sized to the required count, which is why that value is read before this
            // call.
            InitProgressBar();

            for (int i = 0; i < m_Turbines.Count; i++)
            {
                // Each turbine's id is its list index.
                m_Turbines[i].Initialize(turbinePowerUpTime, turbineMinResetTime, turbineMaxResetTime, OnTurbinePoweredUp, i);
            }
        }

        public override void ResetProjectileTargetTimers()
        {
            // Once all are powered, the flags set in OnAllTurbinesPowered are never cleared, so
            // every turbine keeps reading as targeted.
            if (!m_AllTurbinesPowered)
            {
                for (int i = 0; i < m_Turbines.Count; i++)
                {
                    m_Turbines[i].IsTargeted = false;
                }
            }
        }

        public override void StartMinigame()
        {

        }

        protected override void InitProgressBar()
        {
            m_ProgressBar.Init(m_NbTurbineRequiredToPowerUp);
        }

        private void OnAllTurbinesPowered()
        {
            m_AllTurbinesPowered = true;
            // Marking every turbine targeted keeps the unpowered ones charging.
            for (int i = 0; i < m_Turbines.Count; i++)
            {
                m_Turbines[i].IsTargeted = true;
            }

            if (m_OnAllTurbinesPowered != null)
            {
                m_OnAllTurbinesPowered();
                m_OnAllTurbinesPowered = null;
            }
        }

        private void OnTurbinePoweredUp(Turbine turbine)
        {
            // The cheer voice line plays only for the game's first power-up.
            if(!m_HasPlayedPoweredUpVO)
            {
                m_HasPlayedPoweredUpVO = true;
                VOController.sVOInfo voInfo = new VOController.sVOInfo(FIRST_TURBINE_POWERED_UP_VO);
                VOController.Instance.PlayVO(voInfo);
            }

            m_NbTurbinesPoweredUp++;
            m_ProgressBar.AddSuccess();

            // Locks the last Count power-ups on. With 10 required and 4 turbines the threshold is
            // 6, so power-ups 7 to 10 each clear CanPowerDown. A locked turbine cannot power up
            // again, so those four come from four different turbines.
            if(m_NbTurbinesPoweredUp > m_NbTurbineRequiredToPowerUp - m_Turbines.Count)
            {
                turbine.CanPowerDown = false;
            }

            // The check uses >=, so the game ends on the power-up that reaches the required count.
            if (m_NbTurbinesPoweredUp >= m_NbTurbineRequiredToPowerUp)
            {
                OnAllTurbinesPowered();
            }
        }
    }
}
