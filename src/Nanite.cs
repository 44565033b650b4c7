/*
 * Drives the nanite swarm's particle effects. Activate places it and plays the travel particles,
 * StartRepair swaps those for lightning and repair particles, and Deactivate stops them and plays
 * a dispersal burst. While the repair particles play, each unpaused frame bends every particle's
 * velocity toward circling the system's origin.
 */
using System.Collections.Generic;
using UnityEngine;

public class Nanite : MonoBehaviour
{
    private const float ROTATION_LERP_FACTOR = 5f;

    [SerializeField]
    protected List<ParticleSystem> m_MoveNaniteParticleSytems = new List<ParticleSystem>();

    [SerializeField]
    protected ParticleSystem m_RepairNaniteParticleSystem = null;

    [SerializeField]
    protected ParticleSystem m_DisperseNaniteParticleSystem = null;

    [SerializeField]
    protected ParticleSystem m_NaniteLightning = null;

    protected ParticleSystem.Particle[] m_RepairParticles = null;

    protected virtual void Awake()
    {
        // Sized to the repair system's maximum particle count so one GetParticles call can copy
        // every live particle.
        m_RepairParticles = new ParticleSystem.Particle[m_RepairNaniteParticleSystem.main.maxParticles];
    }

    protected virtual void Update()
    {
        if (PauseManager.Instance.IsPaused)
        {
            return;
        }

        if (m_RepairNaniteParticleSystem.isPlaying)
        {
            int numberOfParticles = m_RepairNaniteParticleSystem.GetParticles(m_RepairParticles);

            for (int i = 0; i < numberOfParticles; ++i)
            {
                // These are the two unit tangents to the particle's position. For position (1, 0),
                // clockwise is (0, -1) and counter-clockwise is (0, 1); a particle exactly at the
                // origin gets zero vectors.
                Vector3 clockwiseVector = new Vector3(m_RepairParticles[i].position.y, -m_RepairParticles[i].position.x, 0f).normalized;
                Vector3 counterClockwiseVector = new Vector3(-m_RepairParticles[i].position.y, m_RepairParticles[i].position.x, 0f).normalized;

                Vector3 lerpedVector = counterClockwiseVector;
                // Keeps whichever turning direction the velocity already leans toward, so
                // particles are not reversed.
                if (Vector3.Dot(m_RepairParticles[i].velocity, clockwiseVector) > Vector3.Dot(m_RepairParticles[i].velocity, counterClockwiseVector))
                {
                    lerpedVector = clockwiseVector;
                }

                // Steers toward that tangent at the current speed; with a deltaTime of 0.02 the
                // blend factor is 0.1 per frame.
                m_RepairParticles[i].velocity = Vector3.Lerp(m_RepairParticles[i].velocity, lerpedVector * m_RepairParticles[i].velocity.magnitude, Time.deltaTime * ROTATION_LERP_FACTOR);
            }

            m_RepairNaniteParticleSystem.SetParticles(m_RepairParticles, numberOfParticles);
        }
    }

    public virtual void Activate(Vector3 position)
    {
        transform.position = position;
        m_MoveNaniteParticleSytems.ForEach(nanite => nanite.Play());
    }

    public virtual void Deactivate()
    {
        m_RepairNaniteParticleSystem.Stop();
        m_NaniteLightning.Stop();
        m_DisperseNaniteParticleSystem.Play();
    }

    public virtual void StartRepair()
    {
        m_MoveNaniteParticleSytems.ForEach(nanite => nanite.Stop());
        m_NaniteLightning.Play();
        m_RepairNaniteParticleSystem.Play();
    }
}
