/*
 * Scales a particle system's start size, start lifetime, shape radius and texture-sheet cycle
 * count by one ratio, relative to values captured once. Initialize must run before UpdateSystem,
 * because it records those baselines and caches the modules that UpdateSystem writes through.
 */
using UnityEngine;

public class ScalableParticleSystem : MonoBehaviour
{
    [SerializeField]
    protected ParticleSystem m_ParticleSystem;
    private float m_InitialLifeTime;
    private float m_InitialSize;
    private float m_InitialRadius;
    private float m_InitialUVCycles;

    private ParticleSystem.ShapeModule m_ShapeModule;
    private ParticleSystem.TextureSheetAnimationModule m_TextureSheetModule;


    public void Initialize()
    {
        ParticleSystem.MainModule LMain = m_ParticleSystem.main;

        m_InitialSize = LMain.startSize.constant;
        m_InitialLifeTime = LMain.startLifetime.constant;
        m_InitialRadius = m_ParticleSystem.shape.radius;
        m_InitialUVCycles = m_ParticleSystem.textureSheetAnimation.cycleCount;

        m_ShapeModule = m_ParticleSystem.shape;
        m_TextureSheetModule = m_ParticleSystem.textureSheetAnimation;
    }

    public void UpdateSystem(float ratio)
    {
        ParticleSystem.MainModule LMain = m_ParticleSystem.main;

        LMain.startSize = m_InitialSize * ratio;
        LMain.startLifetime = m_InitialLifeTime * ratio;
        m_ShapeModule.radius = m_InitialRadius * ratio;
        // The int cast truncates: 3 cycles at ratio 0.5 gives 1.5, which becomes 1.
        m_TextureSheetModule.cycleCount = (int)(m_InitialUVCycles * ratio);
    }
}
