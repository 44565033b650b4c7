/*
 * Drives the level's moving layout objects and ambient particles from one place. Initialize gives
 * every mover the horizontal camera borders. OnSpeedControllerChange forwards each new speed to
 * the movers and toggles particle velocity, so the ambience follows whether the level is moving.
 */
using System.Collections.Generic;
using UnityEngine;


// Will scroll left all the level layout objects that have a movement
public class LevelLayoutController : MonoBehaviour
{
    [SerializeField] protected List<MovingObjectController> m_MovingObjectControllers = new List<MovingObjectController>();
    [SerializeField] protected List<ToggableParticles> m_LevelAmbianceParticles = new List<ToggableParticles>();

    public virtual void Initialize ()
    {
        // Half the orthographic view width: size 5 with aspect 16/9 gives 5 * 2 * 1.778 / 2 ≈
        // 8.89, so the movers get 8.89 and -8.89.
        float rightBorder = CameraManager.Instance.MainCamera.orthographicSize * 2f * CameraManager.Instance.MainCamera.aspect / 2f;
        float leftBorder = -rightBorder;

        for (int i = 0; i < m_MovingObjectControllers.Count; i++)
        {
            m_MovingObjectControllers[i].Init(rightBorder, leftBorder, 1f);
        }
    }
    public virtual void OnSpeedControllerChange(float speed)
    {
        for (int i = 0; i < m_MovingObjectControllers.Count; i++)
        {
            m_MovingObjectControllers[i].OnSpeedChange(speed);
        }

        // Only an exact zero turns the velocity modules off; any other speed, including a negative
        // one, turns them on.
        if (speed == 0)
        {
            ActivateAmbiantParticlesVelocityModule(false);
        }
        else
        {
            ActivateAmbiantParticlesVelocityModule(true);
        }
    }

    protected void ActivateAmbiantParticlesVelocityModule(bool isEnabled)
    {
        List<ParticleSystem> particles;
        for (int i = 0; i < m_LevelAmbianceParticles.Count; i++)
        {
            particles = m_LevelAmbianceParticles[i].Particles;
            for (int j = 0; j < particles.Count; j++)
            {
                // The module struct is a handle into the particle system, so setting enabled on
                // this copy changes the system itself.
                ParticleSystem.VelocityOverLifetimeModule velocityOverLifetimeModule = particles[j].velocityOverLifetime;
                velocityOverLifetimeModule.enabled = isEnabled;
            }
        }
    }
}
