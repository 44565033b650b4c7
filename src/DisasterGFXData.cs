/*
 * Groups the particle systems of one disaster type and plays or stops them together. Awake stops
 * and clears them, so they stay off until activated.
 */
using UnityEngine;
using System.Collections.Generic;

public class DisasterGFXData : MonoBehaviour
{
  [SerializeField] protected GameEnums.eDisasterType m_DisasterType;
  [SerializeField] protected List<ParticleSystem> m_DisasterParticles;

  public GameEnums.eDisasterType DisasterType
  {
    get{ return m_DisasterType; }
  }

  protected void Awake()
  {
    ActivateDisasterGFX(isActive: false, clearParticles:true);
  }

  public virtual void ActivateDisasterGFX(bool isActive = true, bool clearParticles=true)
  {
    foreach(var particleSystem in m_DisasterParticles)
    {
      if (particleSystem != null)
      {
        if (isActive)
        {
          particleSystem.Play();
        }
        else
        {
          // Clear removes live particles at once; without it, Stop lets the particles already
          // emitted play out.
          if (clearParticles)
          {
            particleSystem.Clear();
          }
          
          particleSystem.Stop();
        }
      }
    }
  }
}
