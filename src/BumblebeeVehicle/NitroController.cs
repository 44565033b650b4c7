/*
 * Decides when the nitro spawns, based on how close the current speed is to max speed. While the
 * game is unpaused and not over, each frame checks the speed if the nitro is not out, and then
 * advances the spawn timer. Speed within the threshold of max starts the timer with the initial
 * delay, and dropping below stops it. When the timer finishes, the nitro spawns. When the nitro
 * leaves the screen while speed is still high, the timer restarts with the longer subsequent
 * delay. Initialize must run before Update, since Update reads the minigame controller it stores.
 */
using System;
using UnityEngine;

namespace BumblebeeVehicle
{
    public class NitroController : MonoBehaviour
    {
        [SerializeField]
        private NitroCollectable m_Nitro;

        private BumblebeeVehicleController m_MinigameController;

        /// <summary>
        /// The band below max speed that counts as near max. With max 1 and a threshold of 0.3,
        /// speed must exceed 0.7.
        /// </summary>
        private float m_MaxSpeedThreshold;
        private float m_InitialSpawnTime;
        private float m_SubsequentSpawnTime;

        private Timer m_SpawnTimer;

        private const string CONFIG_KEY_MAX_SPEED_THRESHOLD = "NitroMinigameMaxSpeedThreshold";
        private const float DEFAULT_MAX_SPEED_THRESHOLD = 0.3f;

        private const string CONFIG_KEY_INITIAL_SPAWN_TIME = "NitroMinigameInitialNitroSpawnTime";
        private const float DEFAULT_INITIAL_SPAWN_TIME = 2f;

        private const string CONFIG_KEY_SUBSEQUENT_SPAWN_TIME = "NitroMinigameSubsequentNitroSpawnTime";
        private const float DEFAULT_SUBSEQUENT_SPAWN_TIME = 5f;

        public float MaxSpeedThreshold { get { return m_MaxSpeedThreshold; } }

        private void Update()
        {
            if (!PauseManager.Instance.IsPaused && !m_MinigameController.IsGameOver)
            {
                if (!m_Nitro.IsSpawned)
                {
                    CheckForSpawn();
                }

                if (m_SpawnTimer != null)
                {
                    m_SpawnTimer.Update();
                }
            }
        }

        public void Initialize(BumblebeeVehicleController controller, Action onCollected)
        {
            m_MinigameController = controller;
            LoadConfigurationValues();

            m_Nitro.Initialize(onCollected, OnNitroLeftScreen);
        }

        public void StopLoopingSFX()
        {
            m_Nitro.StopLoopingSFX();
        }

        private void CheckForSpawn()
        {
            // The comparison is strict: a speed exactly at max minus threshold does not count.
            if (m_MinigameController.CurrentSpeed > (m_MinigameController.MaxSpeed - m_MaxSpeedThreshold))
            {
                if (m_SpawnTimer == null)
                {
                    m_SpawnTimer = new Timer(m_InitialSpawnTime);
                    m_SpawnTimer.m_OnDone = OnTimerDone;
                }

                // The IsStarted check keeps the countdown from restarting on every near-max frame.
                if (!m_SpawnTimer.IsStarted)
                {
                    m_SpawnTimer.Start(m_InitialSpawnTime);
                }
            }
            else if (m_SpawnTimer != null)
            {
                // Falling out of the band cancels the pending spawn, so the initial delay must run
                // uninterrupted at high speed.
                m_SpawnTimer.Stop();
            }
        }

        private void OnTimerDone()
        {
            m_Nitro.Spawn();
        }

        private void OnNitroLeftScreen()
        {
            if (m_MinigameController.CurrentSpeed > (m_MinigameController.MaxSpeed - m_MaxSpeedThreshold))
            {
                // Uses the subsequent delay, which is 5 s by default against 2 s for the first
                // spawn.
                m_SpawnTimer.Start(m_SubsequentSpawnTime);
            }
        }

        private void LoadConfigurationValues()
        {
            m_MaxSpeedThreshold = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_MAX_SPEED_THRESHOLD, DEFAULT_MAX_SPEED_THRESHOLD);
            m_InitialSpawnTime = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_INITIAL_SPAWN_TIME, DEFAULT_INITIAL_SPAWN_TIME);
            m_SubsequentSpawnTime = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_SUBSEQUENT_SPAWN_TIME, DEFAULT_SUBSEQUENT_SPAWN_TIME);
        }
    }
}
