/*
 * Drives a group of morbots that take turns firing at the race car. InitializeTimers starts each
 * morbot's intro and orders the first shot at once. Each later expiry of the attack timer picks a
 * morbot at random, tells it to shoot the current projectile type, and restarts the timer with the
 * spawner's SpawnTime. Once the spawner's dodged count reaches its target, no further shots are
 * ordered and the timer is not restarted.
 */
using System.Collections.Generic;
using UnityEngine;

public class MorbotsController : MonoBehaviour
{
    [SerializeField] protected RaceObstacleSpawner m_Spawner = null;
    [SerializeField] protected List<MorbotsRace> m_Morbots = null;

    private RaceBlastProjectile.eProjectileType m_CurrentProjectileType = RaceBlastProjectile.eProjectileType.MORTAR;
    private Timer m_AttackTimer = new Timer(0f, false);
    private int m_NumberOfShootVOs = 0;
    public List<MorbotsRace> Morbots => m_Morbots;

    protected void Update()
    {
        m_AttackTimer.Update();
    }

    public void InitializeTimers()
    {
        m_AttackTimer.IsHandlingPauseManager = true;
        m_AttackTimer.StartTime = m_Spawner.SpawnTime;
        m_AttackTimer.m_OnDone = OnAttackTimerEnded;
        foreach(MorbotsRace r in m_Morbots)
        {
            r.Initialize(m_Spawner);
        }
        // Called directly so the first shot comes without waiting for a timer period.
        OnAttackTimerEnded();
    }

    public void StartOutro()
    {
        foreach (MorbotsRace r in m_Morbots)
        {
            r.StartOutro();
        }
    }

    public void SetMorbotsProjectileDictionnary(Dictionary<RaceBlastProjectile.eProjectileType, string> projectiles)
    {
        foreach (MorbotsRace r in m_Morbots)
        {
            r.SetProjectileDictionnary(projectiles);
        }
    }

    protected void OnAttackTimerEnded()
    {
        if(m_Spawner.NumberOfObjectsDodged < m_Spawner.NumbersOfObjectsToDodge)
        {
            MorbotsRace r = null;
            int index = UnityEngine.Random.Range(0, m_Morbots.Count);
            // With two morbots and index 1 busy, the copy without it leaves morbot 0 as the only
            // choice. If that one is busy too, it gets a one-shot callback to rerun this method
            // when its shot finishes, and the timer is not restarted meanwhile.
            if(m_Morbots[index].IsShootingProjectile)
            {
                List<MorbotsRace> otherMorbots = new List<MorbotsRace>(m_Morbots);
                otherMorbots.RemoveAt(index);
                index = UnityEngine.Random.Range(0, otherMorbots.Count);
                r = otherMorbots[index];
                if(r.IsShootingProjectile)
                {
                    r.m_OnShootingDone = OnAttackTimerEnded;
                    r = null;
                }
            }
            else
            {
                r = m_Morbots[index];
            }

            if(r != null)
            {
                r.ShootProjectile(m_CurrentProjectileType);
                ResetTimer();
                
                // Checked before the increment, so the voice line plays on shots 1, 6, 11 and so
                // on.
                if(m_NumberOfShootVOs % 5 == 0){
                    SingletonComponent<CodyController>.Instance.Play("TUTO_CH_RACE_09", CodyController.eAnimationType.Idle, false, true);
                }
                m_NumberOfShootVOs ++;
            } 
        }

        // Runs even when no morbot fired, so a skipped turn still flips the type.
        SetNextProjectileType();
    }

    protected void ResetTimer()
    {
        m_AttackTimer.StartTime = m_Spawner.SpawnTime;
        m_AttackTimer.Start();
    }

    protected void SetNextProjectileType()
    {
        m_CurrentProjectileType = m_CurrentProjectileType == RaceBlastProjectile.eProjectileType.LASER ? RaceBlastProjectile.eProjectileType.MORTAR : RaceBlastProjectile.eProjectileType.LASER;
    }
}
