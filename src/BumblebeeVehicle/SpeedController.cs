/*
 * Drives a speed value between a configured minimum and maximum from button taps. Each tap raises
 * the target by the acceleration and restarts a 0.2-second lerp from the current speed. Once the
 * speed reaches the target, or while a reset is in progress, the target falls back to the minimum
 * and the speed decays at a passive rate scaled by the vehicle controller's GlobalTimeScale.
 * Initialize must run first, because it loads config, subscribes to the tap button and stores the
 * controller; SetEnable then starts the updates and the hints.
 */
using DisasterDash;
using UnityEngine;

namespace BumblebeeVehicle
{
    public class SpeedController : MonoBehaviour
    {
        private const string CONFIG_KEY_MIN_BASE_SPEED = "NitroMinigameMinBaseSpeed";
        private const string CONFIG_KEY_MAX_SPEED = "NitroMinigameMaxSpeed";
        private const string CONFIG_KEY_ACCEL = "NitroMinigameAcceleration";
        private const string CONFIG_KEY_PASSIVE_DECELERATION = "NitroMinigamePassiveDeceleration";
        private const string CONFIG_KEY_NITRO_COLLECTED_PASSIVE_DECELERATION = "NitroMinigameNitroCollectedPassiveDeceleration";

        private const float DEFAULT_MIN_BASE_SPEED = 3;
        private const float DEFAULT_MAX_SPEED = 10;
        private const float DEFAULT_ACCELERATION = 0.5f;
        private const float DEFAULT_PASSIVE_DECELERATION = 1;
        private const float DEFAULT_NITRO_COLLECTED_PASSIVE_DECELERATION = 4;

        private const float TAP_ACCELERATION_TIME = 0.2f;

        [SerializeField]
        private UIButton m_TapButton;

        private float m_CurrentSpeed;
        private float m_TargetSpeed;
        /// <summary>
        /// These record the speed and elapsed time of the current acceleration lerp; SetTargetSpeed
        /// resets both.
        /// </summary>
        private float m_OnTapSpeed;
        private float m_TapTime;

        /// <summary>
        /// These hold until LoadConfigValues replaces them with config values or the DEFAULT_
        /// constants.
        /// </summary>
        private float m_MinBaseSpeed = 1;
        private float m_MaxSpeed = 1;
        private float m_Acceleration = 0.2f;
        private float m_PassiveDeceleration = 0.5f;
        private float m_NitroCollectedPassiveDeceleration = 0.5f;

        private bool m_IsBegun;
        private bool m_IsResettingSpeed;
        private BumblebeeVehicleController m_MinigameController;

        [Header("Hints")]
        [SerializeField]
        private HintController m_HintController;

        public float MinSpeed
        {
            get { return m_MinBaseSpeed; }
        }
        public float MaxSpeed
        {
            get { return m_MaxSpeed; }
        }
        public float CurrentSpeed
        {
            get { return m_CurrentSpeed; }
        }
        public bool IsResettingSpeed
        {
            get { return m_IsResettingSpeed; }
            set { m_IsResettingSpeed = value; }
        }

        // Update
        private void Update()
        {
            // The speed stays frozen while paused and before SetEnable(true).
            if (!PauseManager.Instance.IsPaused)
            {
                if (m_IsBegun)
                {
                    UpdateSpeed();
                }
            }
        }


        //////////////////////////////////////////////////////////
        ///Message
        //////////////////////////////////////////////////////////
        private void OnDestroy()
        {
            // Removing a handler that was never added is a no-op, so this is harmless when
            // Initialize did not run.
            m_TapButton.ButtonFiredResponse -= OnTap;
        }

        //////////////////////////////////////////////////////////
        ///Public Methods
        //////////////////////////////////////////////////////////
        public void Initialize(BumblebeeVehicleController minigameController)
        {
            m_MinigameController = minigameController;
            LoadConfigValues();

            m_TapButton.ButtonFiredResponse += OnTap;

            m_TapButton.SetEnabled(false);

            // Both start at the minimum, so the decay branch holds the speed at MinSpeed until the
            // first tap.
            m_CurrentSpeed = m_TargetSpeed = MinSpeed;
        }

        public void SetEnable(bool isEnabled)
        {
            m_TapButton.SetEnabled(isEnabled);
            m_IsBegun = isEnabled;

            if (isEnabled)
            {
                m_HintController.Initialize();
            }
            else
            {
                m_HintController.Disable();
            }
        }

        public void BoostToHalfSpeed()
        {
            // With the defaults of 3 and 10, this targets 6.5.
            SetTargetSpeed(MinSpeed + ((MaxSpeed - MinSpeed) / 2));
        }

        public void DisableTaps()
        {
            // The speed decays from here on; ReEnableTaps turns the button back on only if
            // SetEnable(true) has run.
            SetTargetSpeed(MinSpeed);
            m_TapButton.SetEnabled(false);
        }

        public void ReEnableTaps()
        {
            if (m_IsBegun)
            {
                m_TapButton.SetEnabled(true);
            }
        }

        //////////////////////////////////////////////////////////
        ///Internal Methods
        //////////////////////////////////////////////////////////
        void UpdateSpeed()
        {
            // Acceleration runs only while the speed is below the target. Reaching the target
            // switches to the decay branch, which also resets the target to MinSpeed, so a tap's
            // gain is reached and then lost.
            if (m_CurrentSpeed < m_TargetSpeed && !m_IsResettingSpeed)
            {
                // Mathf.Lerp clamps t = m_TapTime / 0.2 at 1, so going from 3 toward 3.5, the
                // speed is 3.25 after 0.1 s. The time advances after sampling, so the first frame
                // after a tap samples t = 0.
                m_CurrentSpeed = ClampedSpeed(Mathf.Lerp(m_OnTapSpeed, m_TargetSpeed, (m_TapTime / TAP_ACCELERATION_TIME)));
                m_TapTime += Time.deltaTime;
            }
            else
            {
                m_TargetSpeed = MinSpeed;
                // While resetting, the nitro rate replaces the passive one (4 instead of 1 per
                // second with defaults), and either rate is scaled by GlobalTimeScale.
                m_CurrentSpeed = ClampedSpeed(m_CurrentSpeed - ((m_IsResettingSpeed ? m_NitroCollectedPassiveDeceleration : m_PassiveDeceleration) * Time.deltaTime * m_MinigameController.GlobalTimeScale));
            }
        }

        void OnTap()
        {
            // Taps stack from the current speed, not from the previous target: with the default
            // acceleration of 0.5, a tap at 4.2 targets 4.7, clamped to MaxSpeed.
            SetTargetSpeed(m_CurrentSpeed + m_Acceleration);
            m_HintController.OnTap();
            // Passes true while the speed is more than the controller's MaxSpeedThreshold below
            // MaxSpeed.
            m_HintController.OnSpeedChange(m_CurrentSpeed < MaxSpeed - m_MinigameController.MaxSpeedThreshold);
        }

        float ClampedSpeed(float speed)
        {
            return Mathf.Clamp(speed, MinSpeed, MaxSpeed);
        }

        void SetTargetSpeed(float SetTargetSpeed)
        {
            m_TargetSpeed = ClampedSpeed(SetTargetSpeed);
            // Restarting from the present speed means repeated taps chain without a jump.
            m_OnTapSpeed = m_CurrentSpeed;
            m_TapTime = 0;
        }

        private void LoadConfigValues()
        {
            ConfigurationManager config = ConfigurationManager.Instance;
            m_MinBaseSpeed = config.GetFloatValue(CONFIG_KEY_MIN_BASE_SPEED, DEFAULT_MIN_BASE_SPEED);
            m_MaxSpeed = config.GetFloatValue(CONFIG_KEY_MAX_SPEED, DEFAULT_MAX_SPEED);
            m_Acceleration = config.GetFloatValue(CONFIG_KEY_ACCEL, DEFAULT_ACCELERATION);
            m_PassiveDeceleration = config.GetFloatValue(CONFIG_KEY_PASSIVE_DECELERATION, DEFAULT_PASSIVE_DECELERATION);
            m_NitroCollectedPassiveDeceleration = config.GetFloatValue(CONFIG_KEY_NITRO_COLLECTED_PASSIVE_DECELERATION, DEFAULT_NITRO_COLLECTED_PASSIVE_DECELERATION);
        }
    }
}
