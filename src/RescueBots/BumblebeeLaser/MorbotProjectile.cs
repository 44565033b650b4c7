/*
 * Moves a projectile in a straight line toward the player position captured when it is
 * initialized, and reports a hit once its own collider's bounds overlap the player collider's
 * bounds. Initialize must run before Shoot, which shows the object and starts the movement.
 */
using System;
using UnityEngine;

namespace RescueBots.BumblebeeLaser
{
    public class MorbotProjectile : MonoBehaviour
    {
        [SerializeField]
        private RaceBlastProjectile m_ProjectileVisual;

        private Collider m_MorbotCollider;
        private Collider m_PlayerCollider;
        private bool m_CanMove;
        private float m_Speed;
        private Vector3 m_Target;
        private Action m_OnHit;

        private void Update()
        {
            if (PauseManager.Instance.IsPaused)
                return;

            if (!m_CanMove)
                return;

            // With no delta time, m_Speed is a distance per unpaused frame; MoveTowards stops at
            // the target instead of overshooting.
            transform.position = Vector3.MoveTowards(transform.position, m_Target, m_Speed);

            if(m_PlayerCollider.bounds.Intersects(m_MorbotCollider.bounds))
            {
                // Deactivating first stops further Update calls, so the hit callback runs once per
                // hit.
                gameObject.SetActive(false);

                if(m_OnHit != null)
                    m_OnHit();
            }
        }

        private void OnDestroy()
        {
            m_OnHit = null;
        }

        public void Initialize(Collider playerCollider, float speed, Action onHit)
        {
            gameObject.SetActive(false);
            m_MorbotCollider = GetComponent<Collider>();
            m_PlayerCollider = playerCollider;
            m_Speed = speed;
            m_OnHit = onHit;
            // The target is fixed here, so the projectile does not follow the player afterwards; z
            // is taken from the projectile so it stays on its own plane.
            m_Target = m_PlayerCollider.transform.position;
            m_Target.z = transform.position.z;
        }

        public void Shoot()
        {
            gameObject.SetActive(true);

            m_ProjectileVisual.SetProjectileOrientation(transform.position, m_Target, RaceBlastProjectile.eProjectileType.LASER);
            m_CanMove = true;
        }
    }
}
