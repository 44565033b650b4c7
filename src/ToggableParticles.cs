using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A group of particle systems that are switched together.
/// </summary>
public class ToggableParticles : MonoBehaviour
{
    [SerializeField]
    protected List<ParticleSystem> m_Particles = new List<ParticleSystem>();

    public List<ParticleSystem> Particles
    {
        get { return m_Particles; }
    }
}
