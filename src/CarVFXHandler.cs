/*
 * Drives the car's visual effects. Awake parents and starts the roof-light animation, freezes the
 * sprite's first clip at zero fps, and stops the movement and environment particles.
 * UpdateCarAnimation then scales the sprite frame rate, light speed and particle speed from a
 * speed ratio and a bullet-time factor. Brakes and accident effects are one-off Play calls.
 * StopParticleSystems halts the looping particles for good by clearing the flag that
 * UpdateCarAnimation checks.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handle all the way car is represented visually, including particules and animations
/// </summary>
public class CarVFXHandler : MonoBehaviour 
{
    // Constant
    private const string LIGHTS_ANIMATION = "RollingFast";
    private const float MINIMUM_ANIMATION_FPS = 4.0f;
    private const float MAXIMUM_ANIMATION_FPS = 24.0f;
    private const float MIN_MOUVEMENT_PARTICLES_SPEED = 300f;
    private const float MAX_MOUVEMENT_PARTICLES_SPEED = 800f;

    [SerializeField] protected List<ParticleSystem> m_AccidentParticles;
    [SerializeField] protected List<ParticleSystem> m_Breaks;
    [SerializeField] protected LandanoAnimatedSprite m_CarSprite;
    [SerializeField] protected List<ParticleSystem> m_MouvementParticles;
    [SerializeField] protected List<ParticleSystem> m_EnvironnementParticles;
    [SerializeField] protected Animation m_CarAnimations;
    [SerializeField] protected Animation m_TopLights;

    private readonly Vector3 TOP_LIGHTS_OFFSET = new Vector3(-5.6f, -6f, -1f);

    private bool m_UpdateParticles = true;

    public void Awake()
    {
        if (m_TopLights != null)
        {
            m_TopLights.transform.parent = this.transform;
            m_TopLights.transform.localPosition = TOP_LIGHTS_OFFSET;
            m_TopLights.Play(LIGHTS_ANIMATION);
        }

        // Held at zero fps until the first UpdateCarAnimation call sets a speed-based rate.
        m_CarSprite.AnimationData.AnimationClips[0].FPS = 0;

        foreach (ParticleSystem ps in m_MouvementParticles)
        {
            ps.Stop();
        }

        foreach (ParticleSystem ps in m_EnvironnementParticles)
        {
            ps.Stop();
        }
    }

    public void TriggerBreaks()
    {
        foreach (ParticleSystem ps in m_Breaks)
        {
            ps.Play();
        }
    }

    public void TriggerAccident()
    {
        foreach (ParticleSystem ps in m_AccidentParticles)
        {
            ps.Play();
        }

        if (m_CarAnimations != null)
        {
            m_CarAnimations.Play();
        }
    }

    public void UpdateCarAnimation(float speedRatio, float bulletTime)
    {
        // Mathf.Lerp clamps the ratio to 0..1, so a ratio of 0.5 gives 4 + 0.5 × 20 = 14 fps, and
        // any ratio above 1 stays at 24.
        m_CarSprite.AnimationData.AnimationClips[0].FPS = Mathf.Lerp(MINIMUM_ANIMATION_FPS, MAXIMUM_ANIMATION_FPS, speedRatio);

        if (m_TopLights != null)
        {
            // The bullet-time factor is used directly as playback speed, so 0.5 plays the lights
            // at half speed.
            m_TopLights[LIGHTS_ANIMATION].speed = bulletTime;
        }

        //if we stopped the particles, we don't want to activate particle system again
        if (!m_UpdateParticles)
        {
            return;
        }

        foreach (ParticleSystem ps in m_MouvementParticles)
        {
            // Only stopped systems are restarted, so calling this every frame does not reset the
            // ones already playing.
            if (!ps.isPlaying)
            {
                ps.Play();
            }

            ParticleSystem.MainModule m = ps.main;
            // Uses the same clamped interpolation: a ratio of 0.5 gives 300 + 0.5 × 500 = 550.
            m.startSpeed = Mathf.Lerp(MIN_MOUVEMENT_PARTICLES_SPEED, MAX_MOUVEMENT_PARTICLES_SPEED, speedRatio);
        }

        foreach (ParticleSystem ps in m_EnvironnementParticles)
        {
            if (!ps.isPlaying)
            {
                ps.Play();
            }
        }
    }

    public void StopParticleSystems()
    {
        foreach (ParticleSystem ps in m_MouvementParticles)
        {
            ps.Stop();
        }
        foreach (ParticleSystem ps in m_EnvironnementParticles)
        {
            ps.Stop();
        }

        m_UpdateParticles = false;
    }
}
