/*
 * Adapts the base projectile controller to morbots. It builds each BossProjectile with the player
 * collider, speed, hit callback and a sequential id, and reads the required kill count and destroy
 * time from configuration. Every LateUpdate it sets each enabled attacking morbot's depth from its
 * height on screen.
 */
using UnityEngine;

namespace RescueBots.BumblebeeLaser
{
    /// <summary>
    /// Class that manages the different projectiles
    /// </summary>
    public class BossProjectileController : ProjectileController
    {
        private const string CONFIG_KEY_REQUIRED_NB_DESTROYED_MORBOTS = "LaserMinigameRequiredNbDestroyedMorbots";
        private const string CONFIG_KEY_DESTROY_TIME = "LaserMinigameMorbotsDestroyTime";

        [SerializeField]
        private Transform m_MinZDepth;
        [SerializeField]
        private Transform m_MaxZDepth;

        private float m_ScreenTopPositionY;
        /// <summary>
        /// Starts at 1 so the LateUpdate division is defined before CreateProjectile sets it.
        /// </summary>
        private float m_ScreenHeight = 1f;

        protected override void LateUpdate()
        {
            base.LateUpdate();

            Vector3 currentPosition = Vector3.zero;

            for (int i = 0; i < m_AttackingProjectiles.Count; i++)
            {
                if (m_AttackingProjectiles[i].IsEnabled)
                {
                    currentPosition = m_AttackingProjectiles[i].transform.position;
                    // Treats the screen top as y = orthographicSize, which assumes a camera
                    // centred at world Y 0. With size 5: y = 5 gives min Z, y = -5 gives max Z,
                    // and y = 0 lies halfway. Lerp clamps beyond those limits.
                    currentPosition.z = Mathf.Lerp(m_MinZDepth.position.z, m_MaxZDepth.position.z, Mathf.Abs(currentPosition.y - m_ScreenTopPositionY) / m_ScreenHeight);
                    m_AttackingProjectiles[i].transform.position = currentPosition;
                }
            }
        }

        protected override Projectile CreateProjectile()
        {
            // Screen values are recomputed on every creation.
            m_ScreenHeight = CameraManager.Instance.MainCamera.orthographicSize * 2f;
            m_ScreenTopPositionY = CameraManager.Instance.MainCamera.orthographicSize;
            Projectile projectile = Instantiate(m_ProjectilePrefab);
            ((BossProjectile)projectile).Initialize(transform, OFFSCREEN_POSITION, m_BumblebeeCollider, m_MorbotsProjectileSpeed, HitBumblebee, m_NbInitializedProjectiles);
            m_NbInitializedProjectiles++;
            return projectile;
        }

        protected override void InitProgressBar()
        {
            // Required kill count from configuration, defaulting to 6.
            m_RequiredNbDestroyedProjectiles = ConfigurationManager.Instance.GetIntValue(CONFIG_KEY_REQUIRED_NB_DESTROYED_MORBOTS, 6);
            m_ProgressBar.Init(m_RequiredNbDestroyedProjectiles);
        }

        protected override void SetProjectileDestroyTime()
        {
            // Destroy time from configuration, falling back to TIME_TO_KILL.
            m_DestroyTime = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_DESTROY_TIME, TIME_TO_KILL);
        }
    }
}
