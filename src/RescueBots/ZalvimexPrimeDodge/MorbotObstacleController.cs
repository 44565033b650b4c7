/*
 * Replaces the base controller's obstacle stream with one boss, m_Morbot, which fires on a timer;
 * each shot the player dodges fills the progress bar. Initialize reads the fire interval and the
 * required dodge count before calling the base, because the base calls the overridden
 * InitializeProgressBar, and that needs the count. Update runs the base hint, bullet-time and hit
 * checks first. It then advances a timer only while the boss is not shooting, and calls StartShoot
 * once the interval passes. The boss reports each dodge through SuccessfulBossDodge and each shot
 * through OnShoot, which plays the matching swipe hint.
 */
using UnityEngine;
using System;

namespace RescueBots.ZalvimexPrimeDodge
{
	public class MorbotObstacleController : ObstacleController
	{
		private const string CONFIG_KEY_MORBOT_PROJECTILE_SPAWN_RATE = "DodgeMinigameMorbotProjectileSpawnRate";
		private const string CONFIG_KEY_MORBOT_BOSS_PROJECTILE_DODGE_COUNT = "DodgeMinigameMorbotBossProjectileDodgeCount";

		private const float DEFAULT_MORBOT_PROJECTILE_SPAWN_RATE = 2f;
		private const int DEFAULT_MORBOT_BOSS_PROJECTILE_DODGE_COUNT = 10;

		[Space]
		[SerializeField] private Morbot m_Morbot;

		private float m_CurrentMorbotTime;
		private float m_MorbotProjectileSpawnRate;
		private bool m_WillSpawnMorbotProjectile;
		private int m_RequiredMorbotProjectileDodgeCount;

		protected override void Update()
		{
			if( PauseManager.Instance.IsPaused )
			{
				return;
			}

			base.Update();

			if( m_CanSpawnObstacles && !m_Morbot.IsShooting )
			{
				m_CurrentMorbotTime += Time.deltaTime;
				// The comparison is strict. With the default interval of 2, a shot starts on the
				// first frame after 2 seconds of non-shooting time, and then the timer resets to
				// zero.
				if( m_CurrentMorbotTime > m_MorbotProjectileSpawnRate )
				{
					m_WillSpawnMorbotProjectile = true;
				}
				
				if( m_WillSpawnMorbotProjectile )
				{
					m_WillSpawnMorbotProjectile = false;
					
					m_CurrentMorbotTime = 0f;
					m_Morbot.StartShoot();
				}
			}
		}
		
		public override void Initialize( Action onAllCiviliansRescued )
		{
			m_MorbotProjectileSpawnRate = ConfigurationManager.Instance.GetFloatValue( CONFIG_KEY_MORBOT_PROJECTILE_SPAWN_RATE, DEFAULT_MORBOT_PROJECTILE_SPAWN_RATE );
			m_RequiredMorbotProjectileDodgeCount = ConfigurationManager.Instance.GetIntValue( CONFIG_KEY_MORBOT_BOSS_PROJECTILE_DODGE_COUNT, DEFAULT_MORBOT_BOSS_PROJECTILE_DODGE_COUNT );
			
			base.Initialize( onAllCiviliansRescued );

			m_Morbot.Initialize( m_ObstacleMoveSpeed, m_ObstaclesStopPosition.position.x, m_ObstaclesStartPosition.position.x, m_PlayerLeftExtent, SuccessfulBossDodge, OnShoot );
		}

		public override void Pause()
		{
			base.Pause();
			m_Morbot.Pause();
		}

		public override void Resume()
		{
			base.Resume();
			m_Morbot.Resume();
		}

		public override void StartSpawning()
		{
			// Unlike the base, this spawns nothing here. The timer in Update drives every shot.
			m_CanSpawnObstacles = true;
		}
		
		protected override void InitializeProgressBar()
		{
			m_ProgressBar.Init( m_RequiredMorbotProjectileDodgeCount );
		}

		protected override void SuccessfulDodge()
		{
		}

		protected override void SpawnObstacle()
		{
		}

		private void SuccessfulBossDodge()
		{
			m_ProgressBar.AddSuccess();
			m_CurrentNbSuccessfulDodges++;
			// Completion uses the boss dodge count rather than rescued civilians. With the default
			// of 10, the tenth dodge fires the callback, and so does every later dodge, because
			// the callback is never cleared here.
			if( m_CurrentNbSuccessfulDodges >= m_RequiredMorbotProjectileDodgeCount && m_OnAllCiviliansRescued != null )
			{
				m_OnAllCiviliansRescued();
			}
		}

		private void OnShoot(Obstacle obstacle, bool isJump)
		{
			PlaySwipeHint( isJump );
		}
	}
}
