/*
 * Drives the laser robot while the player aims it. Each frame it box-casts along the arm's laser,
 * picks the enabled projectile nearest the robot body, marks it targeted, clips the laser at it
 * and keeps the on-target sound loop in step. A hit through DisableRobot hides the arm, plays a
 * hit animation and sound, and starts a timer; UpdateState counts that timer until EnableRobot
 * restores the arm. Initialize has to run after the context is assigned, because it reads the arm
 * collider and the projectile controller from it. Idle and Moving derive from this class, so each
 * carries its own copy of these fields.
 */
using UnityEngine;
using Basalt.Common;
using Basalt.CommonTween;

namespace RescueBots.BumblebeeLaser
{
    public class BumblebeeLaserAttackingState : BumblebeeLaserState
    {
        private const string BODY_IDLE_ANIM = "Bumblebee_Rotation";
        private const string BODY_HIT_ANIM_FRONT = "Bumblebee_Hit_Front";
        private const string BODY_HIT_ANIM_BACK = "Bumblebee_Hit_Back";

        private const string HIT_SFX = "TRBGRH_OPD_Hit";
        private const string LASER_TAG = "BBL_Laser_Loop";
        private const string LASER_SFX_START = "TRBGRH_BBL_Laser_START";
        private const string LASER_SFX_LOOP = "TRBGRH_BBL_Laser_LOOP";
        private const string LASER_SFX_END = "TRBGRH_BBL_Laser_END";
        private const string LASER_TARGET_TAG = "BBL_Laser_Target_Loop";
        private const string LASER_TARGET_SFX_START = "TRBGRH_BBL_LaserOnTarget_START";
        private const string LASER_TARGET_SFX_LOOP = "TRBGRH_BBL_LaserOnTarget_LOOP";
        private const string LASER_TARGET_SFX_END = "TRBGRH_BBL_LaserOnTarget_END";

        private const string HIT_VO = "TUTO_GENERIC_HIT";
        /// <summary>
        /// Minimum seconds between hit voice lines. The timer starts at this value and grows every
        /// update, so the first hit after one update already passes the check.
        /// </summary>
        private const float TIME_BETWEEN_HIT_VOS = 15f;

        private int m_NbProjectilesHit;
        private int m_ProjectileLayer;
        private float m_ClosestDistance;

        private float m_TimeSinceLastHitVO;

        private Vector3 m_LaserCenter;
        private Vector3 m_LaserSize;
        /// <summary>
        /// Reused hit buffer for the box cast; its length caps how many hits one cast can report.
        /// </summary>
        private RaycastHit[] m_ProjectilesHit;

        private Projectile m_TempProjectile;
        private Projectile m_ClosestProjectile;

        public override void Initialize()
        {
            base.Initialize();

            m_TimeSinceLastHitVO = TIME_BETWEEN_HIT_VOS;

            // Turns the layer index into a one-bit mask for the cast filter; layer 9, for example,
            // gives 512.
            m_ProjectileLayer = 1 << LayerMask.NameToLayer("Projectile");
            // The buffer is sized to the controller's maximum projectile count, so casting never
            // allocates; BoxCastNonAlloc drops hits beyond that length.
            m_ProjectilesHit = new RaycastHit[m_BumblebeeLaserContext.ProjectileController.MaxAmountProjectile];
            // Half-extents of the box: the arm collider's x and y extents with zero depth, so the
            // cast sweeps a flat rectangle the size of the arm's cross-section.
            m_LaserSize = new Vector3(m_BumblebeeLaserContext.ArmController.Collider.bounds.extents.x, m_BumblebeeLaserContext.ArmController.Collider.bounds.extents.y, 0f);
        }

        public override void OnBegin()
        {
            base.OnBegin();

            // The guard in PlayLaserSFX keeps the loop from restarting when Idle and Moving hand
            // over to each other.
            PlayLaserSFX();
        }

        public override void UpdateState()
        {
            base.UpdateState();

            // Cleared every frame so a projectile chosen last frame is not kept when nothing valid
            // is hit now.
            m_ClosestProjectile = null;

            m_TimeSinceLastHitVO += Time.deltaTime;

            if (m_BumblebeeLaserContext.IsRobotEnabled)
            {
                m_LaserCenter = m_BumblebeeLaserContext.ArmController.LaserCenter;
                // Sweeps the box from the laser center along world forward, turned by the laser
                // rotation, with no distance limit, and keeps only colliders on the projectile
                // layer.
                m_NbProjectilesHit = Physics.BoxCastNonAlloc(m_LaserCenter, m_LaserSize, Vector3.forward, m_ProjectilesHit, m_BumblebeeLaserContext.ArmController.LaserRotation, Mathf.Infinity, m_ProjectileLayer);

                if (m_NbProjectilesHit > 0)
                {
                    for (int i = 0; i < m_NbProjectilesHit; i++)
                    {
                        if(m_ProjectilesHit[i].transform != null)
                        {
                            // A collider may sit on a child object, so the Projectile is looked up
                            // on the hit transform or its parents; disabled projectiles are
                            // skipped.
                            m_TempProjectile = m_ProjectilesHit[i].transform.GetComponentInParent<Projectile>();
                            if(m_TempProjectile != null && m_TempProjectile.IsEnabled)
                            {
                                // Chooses by distance from the robot body to each projectile's
                                // position, not by the cast's hit distance. With projectiles at 3
                                // and 5 units, the one at 3 wins whatever order the hits arrive
                                // in.
                                if(m_ClosestProjectile == null)
                                {
                                    m_ClosestProjectile = m_TempProjectile;
                                    m_ClosestDistance = Vector3.Distance(m_BumblebeeLaserContext.ArmController.BotAnimator.transform.position, m_ClosestProjectile.transform.position);
                                }
                                else if(Vector3.Distance(m_BumblebeeLaserContext.ArmController.BotAnimator.transform.position, m_TempProjectile.transform.position) < m_ClosestDistance)
                                {
                                    m_ClosestProjectile = m_TempProjectile;
                                    m_ClosestDistance = Vector3.Distance(m_BumblebeeLaserContext.ArmController.BotAnimator.transform.position, m_TempProjectile.transform.position);
                                }
                            }
                        }
                    }

                    // Targeting is set again every frame the laser stays on the projectile; a
                    // Turbine reads IsTargeted in its own LateUpdate to charge.
                    if(m_ClosestProjectile != null)
                    {
                        m_ClosestProjectile.IsTargeted = true;
                        m_BumblebeeLaserContext.ProjectileController.ResetProjectileTargetTimers(m_ClosestProjectile.Id);

                        m_BumblebeeLaserContext.ArmController.UpdateClippingPositions(m_ClosestProjectile.ClippingPosition1, m_ClosestProjectile.ClippingPosition2);
                        PlayLaserTargetSFX();
                    }
                    else
                    {
                        // Colliders were hit but none belonged to an enabled Projectile, so the
                        // on-target loop stops and the target flags are cleared.
                        StopLaserTargetSFX();
                        m_BumblebeeLaserContext.ProjectileController.ResetProjectileTargetTimers();
                    }
                }
                else
                {
                    // Nothing hit at all: the laser is also unclipped.
                    StopLaserTargetSFX();
                    m_BumblebeeLaserContext.ArmController.ResetClippingPositions();
                    m_BumblebeeLaserContext.ProjectileController.ResetProjectileTargetTimers();
                }
            }
            else
            {
                // The disabled time lives on the context, so it carries across state changes. With
                // TotalDisabledTime at 1, the robot comes back on the first frame after more than
                // one second.
                m_BumblebeeLaserContext.CurrentDisabledTime += Time.deltaTime;
                m_BumblebeeLaserContext.ArmController.ResetClippingPositions();
                m_BumblebeeLaserContext.ProjectileController.ResetProjectileTargetTimers();

                if (m_BumblebeeLaserContext.CurrentDisabledTime > m_BumblebeeLaserContext.TotalDisabledTime)
                {
                    EnableRobot();
                }
            }
        }

        public override void DisableRobot()
        {
            // The laser loops stop even when the robot is already disabled. The rest runs only on
            // the first hit, so further hits while disabled replay neither the animation, the
            // sound nor the voice line.
            StopLaserSFX();

            if (m_BumblebeeLaserContext.IsRobotEnabled)
            {
                m_BumblebeeLaserContext.IsRobotEnabled = false;

                m_BumblebeeLaserContext.ArmController.Root.SetActive(false);

                // The hit animation matches the side the arm faces. Speed is set to 1 because
                // EnableRobot freezes the animator at 0.
                if (m_BumblebeeLaserContext.ArmController.IsFrontFacing)
                {
                    m_BumblebeeLaserContext.ArmController.BotAnimator.Play(BODY_HIT_ANIM_FRONT);
                }
                else
                {
                    m_BumblebeeLaserContext.ArmController.BotAnimator.Play(BODY_HIT_ANIM_BACK);
                }

                m_BumblebeeLaserContext.ArmController.BotAnimator.speed = 1f;
                AudioManager.Instance.PlaySFX(HIT_SFX, false, 0f, 1f);

                // The voice line plays only when no other voice is playing and the cooldown has
                // passed; a skipped line leaves the timer running.
                if (!VOController.Instance.IsVOPlaying && m_TimeSinceLastHitVO > TIME_BETWEEN_HIT_VOS)
                {
                    m_TimeSinceLastHitVO = 0f;

                    VOController.sVOInfo voInfo = new VOController.sVOInfo(HIT_VO);
                    VOController.Instance.PlayVO(voInfo);
                }
            }
        }

        /// <summary>
        /// Touches steer the arm only while the robot is enabled; Idle and Moving add their state
        /// changes on top of this.
        /// </summary>
        public override void OnTouchBegan(TouchEvent evt)
        {
            if (m_BumblebeeLaserContext.IsRobotEnabled)
            {
                m_BumblebeeLaserContext.ArmController.UpdateAnimation(evt);
            }
        }

        public override void OnTouchMoved(TouchEvent evt)
        {
            if (m_BumblebeeLaserContext.IsRobotEnabled)
            {
                m_BumblebeeLaserContext.ArmController.UpdateAnimation(evt);
            }
        }

        public override void OnTouchEnded(TouchEvent evt)
        {
            if (m_BumblebeeLaserContext.IsRobotEnabled)
            {
                m_BumblebeeLaserContext.ArmController.UpdateAnimation(evt);
            }
        }

        public override void EndMinigame()
        {
            // Called once every projectile is done; only the loops are stopped.
            StopLaserSFX();
        }

        /// <summary>
        /// Resets the shared disabled timer and flags the robot enabled, then shows the arm. It
        /// holds the body on the first or last frame of the rotation clip, depending on facing,
        /// with speed 0 so the pose stays fixed.
        /// </summary>
        protected void EnableRobot()
        {
            PlayLaserSFX();
            m_BumblebeeLaserContext.CurrentDisabledTime = 0f;
            m_BumblebeeLaserContext.IsRobotEnabled = true;
            m_BumblebeeLaserContext.ArmController.Root.SetActive(true);

            m_BumblebeeLaserContext.ArmController.BotAnimator.Play(BODY_IDLE_ANIM, 0, m_BumblebeeLaserContext.ArmController.IsFrontFacing ? 0 : 1);
            m_BumblebeeLaserContext.ArmController.BotAnimator.speed = 0f;
        }

        private void PlayLaserSFX()
        {
            if (!AudioManager.Instance.IsLoopingSFXPlaying(LASER_TAG))
            {
                AudioManager.Instance.PlayLoopingSFX(LASER_TAG, LASER_SFX_START, LASER_SFX_LOOP, LASER_SFX_END);
            }
        }

        private void PlayLaserTargetSFX()
        {
            // The context flag, not the audio manager, guards the on-target loop. Both states
            // therefore share one record, and the loop starts only once per targeting run.
            if (!m_BumblebeeLaserContext.IsLaserOnTargetSFXPlaying)
            {
                m_BumblebeeLaserContext.IsLaserOnTargetSFXPlaying = true;
                AudioManager.Instance.PlayLoopingSFX(LASER_TARGET_TAG, LASER_TARGET_SFX_START, LASER_TARGET_SFX_LOOP, LASER_TARGET_SFX_END);
            }
        }

        private void StopLaserTargetSFX()
        {
            if (m_BumblebeeLaserContext.IsLaserOnTargetSFXPlaying)
            {
                m_BumblebeeLaserContext.IsLaserOnTargetSFXPlaying = false;
                AudioManager.Instance.StopLoopingSFX(LASER_TARGET_TAG);
            }
        }

        /// <summary>
        /// Unlike the other helpers, this stops both loops without checking. It also clears the
        /// flag, so the next targeting run starts the on-target loop again.
        /// </summary>
        private void StopLaserSFX()
        {
            m_BumblebeeLaserContext.IsLaserOnTargetSFXPlaying = false;

            AudioManager.Instance.StopLoopingSFX(LASER_TAG);
            AudioManager.Instance.StopLoopingSFX(LASER_TARGET_TAG);
        }
    }
}
