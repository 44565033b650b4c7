/*
 * Intro variant in which the robot's clip plays backwards while lasers fly past it from off
 * screen, one free projectile per shot, with a random gap of up to 0.75 between shots. Once as
 * many shots have fired as there are projectiles, the timer handlers are cleared and the base
 * OnAnimationDone ends the intro, which leads to the walking-without-spraying state.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Audio;

public class HeatwaveSprayMorbotIntroState : HeatwaveSprayIntoState
{
    protected const float SHOOTING_DELAY = 0.75f;
    protected const float SCREEN_OFFSET = 1000.0f;
    protected const float MISSING_OFFSET = 300.0f;
    protected int m_ProjectileCount;
    [SerializeField] protected List<RaceBlastProjectile> m_Protectiles = new List<RaceBlastProjectile>();
    protected Timer m_StartingShootTimer = new Timer(SHOOTING_DELAY, false);
    protected string[] m_ShootSFX = new string[] { "TRBGRH_HS_Laser_1", "TRBGRH_HS_Laser_2", "TRBGRH_HS_Laser_3" };

    protected override void Awake()
    {
        base.Awake();
        NextStateID = eHeatwaveSprayStateId.WALKING_WITHOUT_SPRAYING_STATE;
        m_ProjectileCount = 0;
    }


    public override void UpdateState()
    {
        base.UpdateState();

        m_StartingShootTimer.Update();
    }

    /// <summary>
    /// Does not call the base version, so neither the clip timer nor the move to the show anchor
    /// starts; OnShootingDone ends the intro instead.
    /// </summary>
    public override void PlayStartAnimation()
    {
        ShootingIntro();
        // Starting at the clip's end with speed -1 plays it in reverse.
        m_HeatwaveSprayContext.HeatwaveAnimation[m_Animation].time = m_HeatwaveSprayContext.HeatwaveAnimation[m_Animation].length;
        m_HeatwaveSprayContext.HeatwaveAnimation[m_Animation].speed = -1;
        m_HeatwaveSprayContext.HeatwaveAnimation.Play(m_Animation);
    } 

    protected virtual void ShootingIntro()
    {
        // Removing before re-adding keeps a single ShootingIntro subscription across repeated
        // shots.
        m_StartingShootTimer.m_OnDone -= ShootingIntro;

        // find free projectile
        foreach (var c in m_Protectiles)
        {
            // A shot is counted only when a free projectile is found, so a shot taken while every
            // projectile is busy does not bring the end closer.
            if (!c.IsBeingUsed)
            {
                m_ProjectileCount++;
                Vector3 position = m_HeatwaveSprayContext.HeatwaveAnimation.transform.position;
                position = new Vector3(position.x + SCREEN_OFFSET, position.y + Random.Range(-MISSING_OFFSET, MISSING_OFFSET), position.z);
                c.StartProjectile(new Vector3(-SCREEN_OFFSET, Random.Range(-MISSING_OFFSET, MISSING_OFFSET), -20.0f), position, RaceBlastProjectile.eProjectileType.LASER);
                AudioManager.Instance.PlayRandomSFX(m_ShootSFX, false, 0.0f);
                break;
            }
        }

        // set timer
        m_StartingShootTimer.m_OnDone += ShootingIntro;
        m_StartingShootTimer.m_OnDone += OnShootingDone;
        m_StartingShootTimer.Start(Random.Range(0.0f, SHOOTING_DELAY));
    }


    protected virtual void OnShootingDone()
    {
        m_StartingShootTimer.m_OnDone -= OnShootingDone;

        if (m_ProjectileCount >= m_Protectiles.Count)
        {
            m_StartingShootTimer.m_OnDone = null;
            OnAnimationDone();
        }
    }
}
