/*
 * Steers the particles of one particle system from an origin toward the anchor's position, then
 * reports arrival once. SteeredParticle places and plays the effect in Initialize, and IsSteering
 * must then be called every frame. It reads the live particles and lets each move freely until its
 * remaining lifetime falls to the steering ratio. From then on, SteeredParticleSubset instances
 * pull it along with SmoothDamp. A particle that comes within the coalescing distance leaves its
 * subset and is killed on the next pass, and the first such kill, or an empty non-emitting system,
 * invokes the arrival callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RescueBots.Utilities.Particles {
    public class SteeredParticle {
        /// <summary>
        /// Fraction of a particle's lifetime still remaining when steering begins; with 0.7 and a 2
        /// s lifetime, steering starts once 1.4 s remain.
        /// </summary>
        private const float                             STEER_LT_RATIO   = 0.7f;
        private const int                               THRESHOLD        = 0;

        // List of steering particles Info
        // [][0]: Offset from target (not between subsets);
        // [][1]: Subset lifetime ratio;
        // [][2]: Square of distance from target before subset particles are coalesce into simplified subset particles.
        private static readonly object[,]               SUBSET_INFO      = new object[,] { { Vector3.zero, 1f, 1600f} };
            
        private ParticleSystem                          m_Effect;
        private Vector3                                 m_Target;
        private Vector3                                 m_Origin;
        private float                                   m_SteeringLifetimeRatio;
        private Action                                  m_OnTargetReached;
        /// <summary>
        /// Random seeds of every particle seen since the last Initialize, used as particle IDs so
        /// each new particle is handed to the last subset exactly once.
        /// </summary>
        private HashSet<uint>                           m_AllParticles = new HashSet<uint>();
        /// <summary>
        /// Guards the arrival callback so it runs at most once per Initialize.
        /// </summary>
        private bool                                    m_HasReachedTarget;
        private int                                     m_TempCount;
        private ParticleSystem.Particle[]               m_Particles;
        private SteeredParticleSubset[]                 m_SteeringSubsets;

        public SteeredParticle(ParticleSystem effect, Transform anchor, Action onTargetReached, float steeringLifetimeRatio = STEER_LT_RATIO) {
            m_Target = anchor.position;
            m_Effect = effect;
            if(m_Effect.transform.parent != anchor) {
                m_Effect.transform.parent = anchor;
            }
            // Buffer sized to the system's maximum so GetParticles can return every live particle
            // into it.
            m_Particles = new ParticleSystem.Particle[m_Effect.main.maxParticles];
            m_OnTargetReached = onTargetReached;
            m_SteeringLifetimeRatio = steeringLifetimeRatio;
            m_SteeringSubsets = new SteeredParticleSubset[SUBSET_INFO.GetLength(0)];
            for(int i = 0; i < m_SteeringSubsets.Length; ++i) {
                m_SteeringSubsets[i] = new SteeredParticleSubset();
            }
        }

        public float ParticleLifetime {
            get { return m_Effect.main.startLifetime.constant; }
        }

        public void Initialize(int index, Vector3 origin) {
            m_Origin = origin;
            // The origin takes the target's depth so that origin and target share the same z.
            m_Origin.z = m_Target.z;

            m_Effect.transform.position = m_Origin;
            m_Effect.Play(true);
            m_HasReachedTarget = false;
            m_AllParticles.Clear();

            InitializeSteeringSubsets(index);
        }

        public bool IsSteering() {
            // Returns false once emission has ended and no particle is left, first firing the
            // callback if no particle reached the target.
            m_TempCount = m_Effect.GetParticles(m_Particles);
            if(!m_Effect.isEmitting && m_TempCount == THRESHOLD) {
                if(!m_HasReachedTarget && m_OnTargetReached != null) {
                    m_OnTargetReached();
                    m_HasReachedTarget = true;
                }
                return false;
            }

            int j;
            bool? isSubsetSetting = null;
            for(int i = 0; i < m_TempCount; ++i) {
                // A seed not seen before marks a newly emitted particle, which joins the last
                // subset.
                if(!m_AllParticles.Contains(m_Particles[i].randomSeed)) {
                    m_AllParticles.Add(m_Particles[i].randomSeed);
                    m_SteeringSubsets[m_SteeringSubsets.Length - 1].AddParticle(m_Particles[i].randomSeed);
                }

                // Particles above the ratio keep their native motion; e.g. startLifetime 2 and
                // remaining 1.5 gives 0.75, so that particle is not steered yet.
                if((m_Particles[i].remainingLifetime / m_Particles[i].startLifetime) <= m_SteeringLifetimeRatio) {
                    // Subsets are asked in order and the first that owns the particle handles it;
                    // a particle that coalesces in subset j moves to subset j - 1 and chases that
                    // target next.
                    for(j = 0; j < m_SteeringSubsets.Length; ++j) {
                        isSubsetSetting = m_SteeringSubsets[j].IsSteering(ref m_Particles[i]);
                        if(isSubsetSetting != null) {
                            if(j > 0 && !isSubsetSetting.Value) {
                                m_SteeringSubsets[j - 1].AddParticle(m_Particles[i].randomSeed);
                            }
                            break;
                        }
                    }

                    // No subset owns the particle, which happens after it coalesced in the first
                    // subset, so it is killed and the first such arrival fires the callback.
                    if(isSubsetSetting == null) {
                        m_Particles[i].remainingLifetime = 0f;
                        if(!m_HasReachedTarget) {
                            if(m_OnTargetReached != null) {
                                m_OnTargetReached();
                            }
                            m_HasReachedTarget = true;
                        }
                    }
                }
            }

            // Writes back the changed positions, velocities and lifetimes; without this call the
            // edits to the buffer would not reach the effect.
            m_Effect.SetParticles(m_Particles, m_TempCount);
            return true;
        }
        
        /// <summary>
        /// After this, the next IsSteering call finds no particles and no emission, so it fires the
        /// callback if it has not fired yet.
        /// </summary>
        public void Stop() {
            m_Effect.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        }

        private void InitializeSteeringSubsets(int index) {
            // Subsets get the complement of the start ratio: 0.7 gives 0.3, which is then scaled
            // by each row's lifetime ratio.
            float steeringLifetimeRatio = 1f - m_SteeringLifetimeRatio;
            {
                Vector3 offset;
                for(int i = 0; i < m_SteeringSubsets.Length; ++i) {
                    offset = (Vector3)SUBSET_INFO[i, 0];
                    // Only subset 0 aims at the target, and later subsets aim at the origin plus
                    // their offset; with the single row, the target is m_Target, the factor is 0.3
                    // and coalescing happens within 40 units (1600 squared).
                    m_SteeringSubsets[i].Initialize((i <= 0 ? m_Target : m_Origin) + offset, steeringLifetimeRatio * (float)SUBSET_INFO[i, 1], (float)SUBSET_INFO[i, 2]);
                }
            }
        }
    }

    /// <summary>
    /// Holds the IDs of particles currently being pulled toward one point and moves them each
    /// frame.
    /// </summary>
    public class SteeredParticleSubset {
        private HashSet<uint>                           m_SteeringParticles = new HashSet<uint>();
        private Vector3                                 m_Target;
        private float                                   m_SteeringLifetimeRatio;
        private float                                   m_CoalescingDistance;
        private Vector3                                 m_TempPosition;
        private Vector3                                 m_TempVelocity;
        
        public SteeredParticleSubset() {
        }

        public void Initialize(Vector3 target, float steeringLifetimeRatio, float coalescingDistance) {
            m_SteeringParticles.Clear();
            m_Target = target;
            m_SteeringLifetimeRatio = steeringLifetimeRatio;
            m_CoalescingDistance = coalescingDistance;
        }

        public void AddParticle(uint particleId) {
            m_SteeringParticles.Add(particleId);
        }

        /// <summary>
        /// Returns null when the particle isn't in this subset and true while it is still being
        /// pulled. It returns false on the frame the particle comes within the coalescing distance,
        /// when it is also removed and its velocity zeroed.
        /// </summary>
        public bool? IsSteering(ref ParticleSystem.Particle particle) {
            bool? isSetting = null;
            if(m_SteeringParticles.Contains(particle.randomSeed)) {
                m_TempVelocity = particle.velocity;
                // Smooth time shrinks with the remaining lifetime: 1.4 s left and a ratio of 0.3
                // give 0.42 s, so particles close in faster as they age.
                m_TempPosition = Vector3.SmoothDamp(particle.position, m_Target, ref m_TempVelocity, particle.remainingLifetime * m_SteeringLifetimeRatio);
                // Squared distance avoids a square root; a value of 1600 means within 40 units.
                if((m_TempPosition - m_Target).sqrMagnitude < m_CoalescingDistance) {
                    m_SteeringParticles.Remove(particle.randomSeed);
                    m_TempVelocity = Vector3.zero;
                    isSetting = false;
                } else {
                    isSetting = true;
                }
                particle.position = m_TempPosition;
                particle.velocity = m_TempVelocity;
            }

            return isSetting;
        }
    }
}
