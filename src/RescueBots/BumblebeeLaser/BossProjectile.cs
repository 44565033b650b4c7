/*
 * A morbot enemy handled as a projectile. It flies with a looping sound, lands once it comes
 * within a given distance of the player, and periodically fires its child MorbotProjectile from a
 * spawn point. Child hits are routed through MorbotProjectileHit to the callback given at
 * Initialize. It faces its horizontal movement by flipping and rotating a pivot. On release it
 * explodes, hides its animation halfway through the explode timer, and is reset to flying when
 * that timer ends.
 */
using UnityEngine;

namespace RescueBots.BumblebeeLaser
{
    /// <summary>
    /// Class that allows the morbots to attack the player
    /// </summary>
    public class BossProjectile : Projectile
    {
        private const string CONFIG_KEY_PROJECTILE_SPEED = "LaserMinigameMorbotMoveSpeed";
        private const string MORBOT_FLYING_LOOP = "BBLaserMorbotFlying";
        private const string MORBOT_SHOOT_SFX = "TRBGRH_BBL_MorbotShoot";

        [SerializeField]
        private MorbotProjectile m_MorbotProjectile;
        [SerializeField]
        private Transform m_ProjectileSpawnPoint;

        /// <summary>
        /// Shooting countdown; it is reset after each shot and when stunned, so a stun delays the
        /// next shot.
        /// </summary>
        private float m_CurrentTime;

        [SerializeField]
        private Transform m_Pivot;

        /// <summary>
        /// The flipped rotation equals the original with Y set to 180, computed in Initialize.
        /// </summary>
        private Vector3 m_OriginalRotation;
        private Vector3 m_FlippedRotation;

        [SerializeField]
        private MorbotAnimationController m_AnimationController;

        private Vector3 m_LastPosition;
        /// <summary>
        /// Set on landing so landing runs once and the fly loop is not restarted; cleared when the
        /// explosion finishes.
        /// </summary>
        private bool m_ArrivedAtPosition;

        [SerializeField, Header("SFX")]
        private string m_FlyLoopStart;
        [SerializeField]
        private string m_FlyLoopEnd;

        private System.Action m_HitBumblebee;

        /// <summary>
        /// Gets or sets if the projectile is viewed enabled
        /// </summary>
        /// <value>If the projectile is viewed enabled</value>
        public override bool IsEnabled
        {
            get
            {
                return m_IsEnabled;
            }

            // The fly loop starts only on a change from disabled to enabled, not on repeated sets.
            set
            {
                if (!m_IsEnabled && value)
                {
                    AudioManager.Instance.PlayLoopingSFX(MORBOT_FLYING_LOOP, m_FlyLoopStart, m_OnEnabledSFX, m_FlyLoopEnd, 1f, false);
                }

                m_IsEnabled = value;
            }
        }

        /// <summary>
        /// Method that updates the projectile
        /// </summary>
        protected override void Update()
        {
            // Nothing moves or flips while paused.
            if (!PauseManager.Instance.IsPaused)
            {
                base.Update();

                // Flipping happens only after real movement. A positive X change faces original;
                // any other movement, even purely vertical, faces reverse.
                if (m_Flipper != null && Vector3.Distance(m_LastPosition, transform.position) > Mathf.Epsilon)
                {
                    if (transform.position.x - m_LastPosition.x > 0f)
                    {
                        m_Flipper.FlipToOriginal();
                        m_Pivot.eulerAngles = m_OriginalRotation;
                    }
                    else
                    {
                        m_Flipper.FlipToReverse();
                        m_Pivot.eulerAngles = m_FlippedRotation;
                    }

                    // Updated only when the morbot has moved, so small steps add up against the
                    // last recorded point.
                    m_LastPosition = transform.position;
                }
            }
        }

        private void OnDestroy()
        {
            m_HitBumblebee = null;
        }

        /// <summary>
        /// Method called to initialize the projectile
        /// </summary>
        /// <param name="parent">The object parent</param>
        /// <param name="offscreenPosition">The offscreen position</param>
        /// <param name="playerCollider">The player collider</param>
        /// <param name="projectileSpeed">The projectile speed</param>
        /// <param name="hitBumblebee">The function to call when bumblebee is hitted</param>
        /// <param name="id">The projectile id</param>
        public void Initialize(Transform parent, Vector3 offscreenPosition, Collider playerCollider, float projectileSpeed, System.Action hitBumblebee, int id)
        {
            // Base initialization comes first; the pivot angles are read afterwards for flipping.
            Initialize(parent, offscreenPosition, id);
            m_OriginalRotation = m_Pivot.rotation.eulerAngles;
            m_FlippedRotation = m_OriginalRotation;
            // Sets Y to 180 outright rather than adding to the original.
            m_FlippedRotation.y = 180f;
            m_MorbotProjectile.Initialize(playerCollider, projectileSpeed, MorbotProjectileHit);
            m_HitBumblebee = hitBumblebee;
            m_LastPosition = transform.position;
            m_AnimationController.FlyIdle();
        }

        /// <summary>
        /// Within maxDistance it returns false, and only on the first such call it stops the fly
        /// loop and plays landing.
        /// </summary>
        public override bool CanMove(Vector3 playerPosition, float maxDistance)
        {
            if (Vector3.Distance(playerPosition, transform.position) < maxDistance)
            {
                if (!m_ArrivedAtPosition)
                {
                    AudioManager.Instance.StopLoopingSFX(MORBOT_FLYING_LOOP, false);
                    m_AnimationController.LandToIdle();
                    m_ArrivedAtPosition = true;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses a strict comparison. With spawnTime = 2 at 60 fps, it shoots on about the 121st
        /// frame and then starts again from 0. Each shot snaps the child to the spawn point first.
        /// </summary>
        public override void UpdateSpawnCounter(float spawnTime)
        {
            m_CurrentTime += Time.deltaTime;

            if (m_CurrentTime > spawnTime)
            {
                m_CurrentTime = 0f;
                ResetProjectilePosition();
                m_AnimationController.Shoot();
                m_MorbotProjectile.Shoot();
                AudioManager.Instance.PlaySFX(MORBOT_SHOOT_SFX);
            }
        }

        /// <summary>
        /// Method called to release the projectile
        /// </summary>
        public override void Release(bool playSFX)
        {
            // Disables the morbot and its collider so it cannot be targeted again while exploding.
            IsEnabled = false;
            CurrentTargetedTime = 0f;
            m_Collider.enabled = false;

            if (m_ExplosionAnimator != null)
            {
                m_ExplosionAnimator.gameObject.SetActive(true);
                m_ExplosionAnimator.Play(m_ExplosionDefaultAnimation);
            }

            if (m_Renderer != null)
            {
                m_Renderer.enabled = false;
            }

            if (playSFX)
            {
                // Picks a random destroyed sound, so m_DestroyedSFX must not be empty when playSFX
                // is true.
                AudioManager.Instance.PlaySFX(m_DestroyedSFX[Random.Range(0, m_DestroyedSFX.Count)]);
            }

            AudioManager.Instance.StopLoopingSFX(MORBOT_FLYING_LOOP, false);

            // Without an explode timer, the reset runs immediately.
            if (m_ExplodeTimer != null)
            {
                m_ExplodeTimer.m_OnUpdate = OnExplodeTimerUpdate;
                m_ExplodeTimer.Start();
            }
            else
            {
                ExplodeTimerFinished();
            }

            // The child projectile is hidden and moved back to the spawn point.
            m_MorbotProjectile.gameObject.SetActive(false);
            ResetProjectilePosition();
        }

        /// <summary>
        /// Method called when the projectile is targeted
        /// </summary>
        protected override void PlayTargetedAnimation()
        {
            // A stun resets the shot countdown and silences the fly loop.
            m_CurrentTime = 0f;
            m_AnimationController.StunBegin();
            AudioManager.Instance.StopLoopingSFX(MORBOT_FLYING_LOOP, false);
        }

        protected override void PlayDefaultAnimation()
        {
            base.PlayDefaultAnimation();
            m_AnimationController.StunEnd();
            m_AnimationController.OnTargetedEnd();

            // The fly loop resumes after a stun only if the morbot is enabled and still in flight.
            if (m_IsEnabled && !m_ArrivedAtPosition)
            {
                AudioManager.Instance.PlayLoopingSFX(MORBOT_FLYING_LOOP, m_FlyLoopStart, m_OnEnabledSFX, m_FlyLoopEnd, 1f, false);
            }
        }

        /// <summary>
        /// Re-shows the animation hidden at 50% and resets the last position so the next flip check
        /// starts from here, then returns to flying.
        /// </summary>
        protected override void ExplodeTimerFinished()
        {
            base.ExplodeTimerFinished();
            m_AnimationController.Animation.SetActive(true);
            m_LastPosition = transform.position;
            m_AnimationController.FlyIdle();
            m_ArrivedAtPosition = false;
        }

        protected override void LoadSpeedValue()
        {
            // Speed comes from configuration, defaulting to 100.
            m_Speed = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_PROJECTILE_SPEED, 100f);
        }

        private void MorbotProjectileHit()
        {
            // Snaps the child back before notifying, and notifies only if a callback was given.
            ResetProjectilePosition();

            if (m_HitBumblebee != null)
            {
                m_HitBumblebee();
            }
        }

        private void ResetProjectilePosition()
        {
            Vector3 fixedPosition = m_ProjectileSpawnPoint.position;
            // Takes X and Y from the spawn point but keeps the child's own Z.
            fixedPosition.z = m_MorbotProjectile.transform.position.z;
            m_MorbotProjectile.transform.position = fixedPosition;
        }

        private void OnExplodeTimerUpdate()
        {
            // Hides the morbot's animation from halfway through the explosion onward.
            if (m_ExplodeTimer.Ratio >= 0.5f)
            {
                m_AnimationController.Animation.SetActive(false);
            }
        }
    }
}
