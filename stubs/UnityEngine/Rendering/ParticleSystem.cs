// Stand-in for the Unity engine's ParticleSystem: particles are emitted at the set rate, move and die by game time; a non-looping system stops emitting after its duration.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    public class ParticleSystem : Component
    {
        private static readonly System.Random s_Random = new System.Random(1);

        [SerializeField] private float m_Duration = 5f;
        [SerializeField] private bool m_Loop = true;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private int m_MaxParticles = 1000;
        /// <summary>
        /// Only the constant of each MinMaxCurve is read, whereas Unity can also evaluate curves
        /// and random-between-two-constants modes; startRotation, velocityOverLifetime.enabled and
        /// textureSheetAnimation.cycleCount are stored but nothing in this stub reads them when
        /// making or moving particles.
        /// </summary>
        [SerializeField] private MinMaxCurve m_StartDelay, m_StartLifetime = 5f, m_StartSpeed = 5f, m_StartSize = 1f, m_StartRotation;
        [SerializeField] private MinMaxGradient m_StartColor = new MinMaxGradient(Color.white);
        [SerializeField] private bool m_EmissionEnabled = true;
        [SerializeField] private MinMaxCurve m_RateOverTime = 10f;
        [SerializeField] private float m_ShapeRadius = 1f;
        [SerializeField] private int m_CycleCount = 1;
        [SerializeField] private bool m_VelocityOverLifetime;
        [NonSerialized] private List<Particle> m_Particles = new List<Particle>();
        [NonSerialized] private bool m_Playing, m_Paused, m_Emitting;
        [NonSerialized] private float m_Time, m_ToEmit;

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }
        public TextureSheetAnimationModule textureSheetAnimation { get { return new TextureSheetAnimationModule(this); } }
        public VelocityOverLifetimeModule velocityOverLifetime { get { return new VelocityOverLifetimeModule(this); } }

        public bool isPlaying { get { return m_Playing && !m_Paused; } }
        public bool isEmitting { get { return m_Emitting && !m_Paused; } }
        public bool isStopped { get { return !m_Playing && !m_Paused; } }
        public int particleCount { get { return m_Particles.Count; } }

        private IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (!ps.m_Paused && !ps.m_Emitting) { ps.m_Time = 0f; ps.m_ToEmit = 0f; }
                ps.m_Playing = ps.m_Emitting = true;
                ps.m_Paused = false;
            }
        }

        public void Stop() { Stop(true, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.m_Playing = ps.m_Paused = ps.m_Emitting = false;
                ps.m_Time = 0f;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) ps.m_Particles.Clear();
            }
        }

        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { foreach (ParticleSystem ps in Systems(withChildren)) if (ps.m_Playing) ps.m_Paused = true; }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { foreach (ParticleSystem ps in Systems(withChildren)) ps.m_Particles.Clear(); }

        public void Emit(int count)
        {
            for (int i = 0; i < count && m_Particles.Count < m_MaxParticles; i++)
            {
                // Particles start inside a sphere of the shape radius around the transform, each
                // moving straight out along its own direction; Unity places them by the shape
                // module's type, which defaults to a cone.
                Vector3 dir = new Vector3((float)s_Random.NextDouble() * 2f - 1f, (float)s_Random.NextDouble() * 2f - 1f, (float)s_Random.NextDouble() * 2f - 1f).normalized;
                float life = m_StartLifetime.constant;
                m_Particles.Add(new Particle
                {
                    position = transform.position + dir * (m_ShapeRadius * (float)s_Random.NextDouble()),
                    velocity = dir * m_StartSpeed.constant,
                    startLifetime = life,
                    remainingLifetime = life,
                    startSize = m_StartSize.constant,
                    startColor = m_StartColor.color,
                    randomSeed = (uint)s_Random.Next()
                });
            }
        }

        public int GetParticles(Particle[] particles)
        {
            int n = Math.Min(particles.Length, m_Particles.Count);
            m_Particles.CopyTo(0, particles, 0, n);
            return n;
        }

        public void SetParticles(Particle[] particles, int size) { m_Particles = new List<Particle>(particles).GetRange(0, Math.Min(size, particles.Length)); }

        private void Awake() { if (m_PlayOnAwake) Play(false); }

        private void Update()
        {
            if (m_Paused || !gameObject.activeInHierarchy) return;
            float dt = Time.deltaTime;
            for (int i = m_Particles.Count - 1; i >= 0; i--)
            {
                Particle p = m_Particles[i];
                p.remainingLifetime -= dt;
                // Motion here is only velocity times time; no gravity, drag or over-lifetime
                // module acts, and size and colour stay at their start values.
                p.position += p.velocity * dt;
                if (p.remainingLifetime <= 0f) m_Particles.RemoveAt(i); else m_Particles[i] = p;
            }
            if (!m_Playing) return;
            m_Time += dt;
            float delay = m_StartDelay.constant;
            if (m_Emitting && m_EmissionEnabled && m_Time > delay)
            {
                m_ToEmit += m_RateOverTime.constant * Math.Min(dt, m_Time - delay);
                int n = (int)m_ToEmit;
                m_ToEmit -= n;
                Emit(n);
            }
            if (m_Time - delay >= m_Duration)
            {
                if (m_Loop) m_Time -= m_Duration;
                else m_Emitting = false;
            }
            if (!m_Emitting && m_Particles.Count == 0) m_Playing = false;
        }

        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float remainingLifetime { get; set; }
            public float startLifetime { get; set; }
            public float startSize { get; set; }
            public Color32 startColor { get; set; }
            public uint randomSeed { get; set; }
        }

        [Serializable]
        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant) { this.constant = constant; }
            public float constant { get; set; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        [Serializable]
        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) { this.color = color; }
            public Color color { get; set; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        public struct MainModule
        {
            private readonly ParticleSystem m_PS;
            internal MainModule(ParticleSystem ps) { m_PS = ps; }
            public float duration { get { return m_PS.m_Duration; } set { m_PS.m_Duration = value; } }
            public bool loop { get { return m_PS.m_Loop; } set { m_PS.m_Loop = value; } }
            public bool playOnAwake { get { return m_PS.m_PlayOnAwake; } set { m_PS.m_PlayOnAwake = value; } }
            public int maxParticles { get { return m_PS.m_MaxParticles; } set { m_PS.m_MaxParticles = value; } }
            public MinMaxCurve startDelay { get { return m_PS.m_StartDelay; } set { m_PS.m_StartDelay = value; } }
            public MinMaxCurve startLifetime { get { return m_PS.m_StartLifetime; } set { m_PS.m_StartLifetime = value; } }
            public MinMaxCurve startSpeed { get { return m_PS.m_StartSpeed; } set { m_PS.m_StartSpeed = value; } }
            public MinMaxCurve startSize { get { return m_PS.m_StartSize; } set { m_PS.m_StartSize = value; } }
            public MinMaxCurve startRotation { get { return m_PS.m_StartRotation; } set { m_PS.m_StartRotation = value; } }
            public MinMaxGradient startColor { get { return m_PS.m_StartColor; } set { m_PS.m_StartColor = value; } }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem m_PS;
            internal EmissionModule(ParticleSystem ps) { m_PS = ps; }
            public bool enabled { get { return m_PS.m_EmissionEnabled; } set { m_PS.m_EmissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return m_PS.m_RateOverTime; } set { m_PS.m_RateOverTime = value; } }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem m_PS;
            internal ShapeModule(ParticleSystem ps) { m_PS = ps; }
            public float radius { get { return m_PS.m_ShapeRadius; } set { m_PS.m_ShapeRadius = value; } }
        }

        public struct TextureSheetAnimationModule
        {
            private readonly ParticleSystem m_PS;
            internal TextureSheetAnimationModule(ParticleSystem ps) { m_PS = ps; }
            public int cycleCount { get { return m_PS.m_CycleCount; } set { m_PS.m_CycleCount = value; } }
        }

        public struct VelocityOverLifetimeModule
        {
            private readonly ParticleSystem m_PS;
            internal VelocityOverLifetimeModule(ParticleSystem ps) { m_PS = ps; }
            public bool enabled { get { return m_PS.m_VelocityOverLifetime; } set { m_PS.m_VelocityOverLifetime = value; } }
        }
    }
}
