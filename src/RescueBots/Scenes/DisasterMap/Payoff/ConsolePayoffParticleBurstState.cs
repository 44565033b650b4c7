/*
 * Bursts particles from the payoff icon and steers them onto a target. OnBegin fades the sprites
 * under the fade anchor after a delay, bounces, plays the burst sound and can tint the burst by
 * completed boss count. It then moves this object to the steering target and wraps the burst in a
 * SteeredParticle aimed at this transform. A timer spanning the particle lifetime plays the
 * movement sound once, and the state finishes when the particles arrive.
 */
using TelraTia.Extensions;
using RescueBots.Utilities.Particles;
using System.Collections.Generic;
using UnityEngine;

namespace RescueBots.Scenes.DisasterMap.Payoff
{
    public class ConsolePayoffParticleBurstState : ConsolePayoffState
    {
        /// <summary>
        /// Burst colours indexed by completed boss count.
        /// </summary>
        private static readonly List<Color32> PARTICLE_COLOURS;

        [SerializeField]
        private BouncyScale m_BouncyScale;

        [SerializeField]
        private Transform m_FadeAnchor;

        [Header("Particle")]
        [SerializeField]
        private ParticleSystem m_Burst;
        [SerializeField]
        private bool m_UpdateParticleColor;

        [SerializeField]
        private Transform m_SteeringTarget;
        private SteeredParticle m_SteeredEffect;

        [Header("SFX")]
        [SerializeField]
        private AudioClip m_IconBurstSFX;

        [SerializeField]
        private AudioClip m_ParticlesMoveSFX;

        [SerializeField]
        private float m_ParticleSFXStartTime;
        private Timer m_ParticleSFXTimer;

        private const float FADE_DELAY = 0.3f;
        private const float FADE_TIME  = 0.2f;
        static ConsolePayoffParticleBurstState()
        {
            List<Color32> builder = new List<Color32>();
            builder.Add(new Color32(255, 255, 48, 255));
            builder.Add(new Color32(255, 255, 14, 255));
            builder.Add(new Color32(255, 218,  14, 255));
            builder.Add(new Color32(255, 184,  6, 255));
            builder.Add(new Color32(255, 110,  2, 255));

            PARTICLE_COLOURS = builder;
        }

        private void Update()
        {
            // Drops the steering wrapper once it stops steering.
            if (m_SteeredEffect != null
                && !m_SteeredEffect.IsSteering())
            {
                m_SteeredEffect = null;
            }

            // Created in OnBegin, so it is null before the state first begins.
            if (m_ParticleSFXTimer != null)
            {
                m_ParticleSFXTimer.Update();
            }
        }

        public override void OnBegin()
        {
            base.OnBegin();

            List<LandanoSprite> sprites = new List<LandanoSprite>();
            m_FadeAnchor.GetComponentsInChildren<LandanoSprite>(false, sprites);
            // Sprites under the fade anchor fade to zero alpha over 0.2 seconds after a 0.3 second
            // delay.
            this.StartStoppableCoroutine(Utilities.FadeUtilities.FadeLandanoSprite(sprites, 0.0f, FADE_TIME, null, FADE_DELAY));

            m_BouncyScale.Initialize(false);
            m_BouncyScale.StartBounce();

            AudioManager.Instance.PlaySFX(m_IconBurstSFX);

            if (m_UpdateParticleColor)
            {
                // Clamped into the list, so the last colour repeats beyond its end; for example, 7
                // bosses done gives index 4.
                int burstIndex = Mathf.Clamp(MissionManager.Instance.CompletedBossCount, 0, PARTICLE_COLOURS.Count - 1);

                ParticleSystem.MainModule main = m_Burst.main;
                // MinMaxGradient is a struct, so the edited copy must be assigned back.
                ParticleSystem.MinMaxGradient startColor = main.startColor;
                    startColor.color = PARTICLE_COLOURS[burstIndex];
                main.startColor = startColor;
            }

            // Moves this object onto the steering target first, since its transform is what the
            // particles steer toward.
            transform.position = m_SteeringTarget.position;
            
            m_SteeredEffect = new SteeredParticle(m_Burst, transform, OnParticlesReachedTarget, 0.7f);
            m_SteeredEffect.Initialize(0, Vector3.zero);

            //Play Particle SFX
            m_ParticleSFXTimer = new Timer(m_SteeredEffect.ParticleLifetime, false);
            // Checked on every tick until the start time passes.
            m_ParticleSFXTimer.m_OnUpdate  = PlayParticleSFX;
            m_ParticleSFXTimer.Start();
        }

        private void PlayParticleSFX()
        {
            if (m_ParticleSFXTimer.TimeSpent >= m_ParticleSFXStartTime)
            {
                AudioManager.Instance.PlaySFX(m_ParticlesMoveSFX);
                // Stopping right after playing keeps the sound to one play per burst.
                m_ParticleSFXTimer.Stop();
            }
        }

        private void OnParticlesReachedTarget()
        {
            // Called by the steered effect when the particles arrive; this is what ends the state.
            m_IsDone = true;
        }
    }
}
