/*
 * Moves one morbot along its lane and handles its shots, hit effects and exit. While active,
 * Update places it between two lane points according to the car's speed ratio, sliding in from the
 * lane start during a two-second intro. ShootProjectile queues the charge, hold and shoot
 * animations, and OnProjectileShot launches a free pooled projectile at the car's current lane.
 * When that projectile finishes, an obstacle named by the shared type-to-name dictionary is
 * spawned in that lane. Recoil and obstacle-hit shakes are tweens on m_ShakeRoot, separate from
 * the lane position set in Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MorbotsRace : MonoBehaviour
{
	#region Delegates
		public delegate void OnIntroCompleted();
		public delegate void OnShootingDone();
	#endregion

	#region constants
		private const string OBSTACLE_HIT_ID = "ObstacleHit";
		private const string SHOOT_SHAKE_ID = "ShootShake";
		private const int ANIMATION_MIN_FPS = 2;
		private const int ANIMATION_MAX_FPS = 24;
		private const string ROLLING_ANIM = "RollingFast";
		private const string SHOOTING_CHARGE = "Charging";
		private const string SHOOTING_HOLD = "Holding";
		private const string SHOOTING_ANIM = "Shooting";
		private const float INTRO_DURATION = 2f;
		/// <summary>
		/// Lane fractions used by Update: 0.85 is where the morbot sits at full speed ratio, 1
		/// where it sits at zero.
		/// </summary>
		private const float MIN_POINT_ON_LANE = 0.85f;
		private const float MAX_POINT_ON_LANE = 1f;
	#endregion

	#region Events
		public OnIntroCompleted m_OnIntroCompleted = null;
		public OnShootingDone m_OnShootingDone = null;
	#endregion

	#region statics
		private readonly Vector3 OUTRO_OFFSET = new Vector3(-200.0f, 0, 0);
		private readonly Vector3 PROJECTILE_OFFSET = new Vector3(0, 0, -40.0f);
	#endregion

	#region Members
		[SerializeField] protected CarContext m_Car = null;
		[SerializeField] protected float m_AttackTime = 3f;
		[SerializeField] protected SpeedController m_SpeedController = null;
		[SerializeField] protected Lane m_Lane = null;
		[SerializeField] protected Animation m_MorbtosAnimations = null;
		[SerializeField] protected GameObject m_MortarRoot = null;
		[SerializeField] protected GameObject m_ShakeRoot = null;
		[SerializeField] protected AudioClip m_CrashSound = null;
		[SerializeField] protected List<AudioClip> m_LazerSounds = new List<AudioClip>();

		protected RaceObstacleSpawner m_Spawner = null;
		protected List<RaceBlastProjectile> m_Projectiles = new List<RaceBlastProjectile>();
		protected Dictionary<RaceBlastProjectile.eProjectileType, string> m_ProjectilesPrefabs = new Dictionary<RaceBlastProjectile.eProjectileType, string>();
		private Timer m_AttackAnimTimer = null;
		private Timer m_IntroTimer = new Timer(INTRO_DURATION, false);
		private Lane m_CurrentLane = null;

		private bool m_IsDoingIntro = false;
		private bool m_IsActive = false;
		private RaceBlastProjectile.eProjectileType m_CurrentProjectileType = RaceBlastProjectile.eProjectileType.MORTAR;
		private bool m_IsDoingRecoil = false;
		private bool m_IsShootingProjectile = false;
	#endregion

	#region properties
		public bool IsShootingProjectile => m_IsShootingProjectile;
	#endregion

	#region methods

		protected void Awake()
		{
			m_MorbtosAnimations.Play(ROLLING_ANIM);
			// Collects the projectile pool once; OnProjectileShot later replaces each projectile's
			// done callback with one that also records the lane.
			RaceBlastProjectile[] projectiles = m_MortarRoot.GetComponentsInChildren<RaceBlastProjectile>();
			for(int i = 0; i < projectiles.Length; ++i)
			{
				projectiles[i].m_OnProjectileDone = OnProjectileDone;
				m_Projectiles.Add(projectiles[i]);
			}
		}

		protected void Update()
		{
			if (m_IsActive == false) { return; }

			float ratio = m_SpeedController.CurrentSpeedRatio;
			Vector3 fastPosition = m_Lane.GetPoint(MIN_POINT_ON_LANE);
			Vector3 slowPosition = m_Lane.GetPoint(MAX_POINT_ON_LANE);
			// Despite the name this is just 1 - ratio: ratio 1 gives 0, placing the morbot at lane
			// point 0.85, and ratio 0.25 gives 0.75, three quarters of the way toward point 1.
			// Vector3.Lerp clamps t, so it never leaves that segment.
			float clamped = (1 - ratio);

			if (m_IsDoingIntro)
			{
				Vector3 introOffset = Vector3.Lerp(fastPosition, slowPosition, clamped);
				// During the intro the speed-based target is blended from lane point 0 by the
				// intro timer's ratio, so the morbot slides in while still tracking speed.
				transform.position = Vector3.Lerp(m_Lane.GetPoint(0.0f), introOffset, m_IntroTimer.Ratio);
			}
			else
			{
				transform.position = Vector3.Lerp(fastPosition, slowPosition, clamped);
			}

			m_IntroTimer.Update();
		}

		public void SetProjectileDictionnary(Dictionary<RaceBlastProjectile.eProjectileType, string> dic)
		{
			m_ProjectilesPrefabs = dic;
		}

		/// <summary>
		/// Called on an animation event. Will spawn the correct projectile toward the car's lane
		/// </summary>
		public void OnProjectileShot()
		{
			// Recoil plays before the quota check, so a shot fired after enough dodges still kicks
			// back but launches nothing.
			TriggerRecoilAnimation();
			if(m_Spawner.NumberOfObjectsDodged >= m_Spawner.NumbersOfObjectsToDodge)
			{
				return;
			}

			// Only the first idle projectile is used; if all are in flight, nothing is launched
			// but the sound below still plays.
			foreach (RaceBlastProjectile projectile in m_Projectiles)
			{
				if (projectile.IsBeingUsed == false)
				{
					
					Vector3 targetPosition = m_Car.GetCurrentLane().GetPoint(0.9f);
					Lane shotLane = m_Car.GetCurrentLane();
					// The lane is captured at firing time, so the obstacle appears in the lane the
					// car was in when shot, even if the car has moved since.
					projectile.m_OnProjectileDone = (type) => { m_CurrentLane = shotLane; OnProjectileDone(type); };
					projectile.StartProjectile(transform.position + PROJECTILE_OFFSET, targetPosition + PROJECTILE_OFFSET, m_CurrentProjectileType);
					break;
				}
			}

			if (m_LazerSounds.Count > 0)
			{
				AudioClip clip = m_LazerSounds[Random.Range(0, m_LazerSounds.Count)];
				AudioManager.Instance.PlaySFX(clip);
			}
		}

		/// <summary>
		/// Field initializations
		/// </summary>
		public void Initialize(RaceObstacleSpawner spawner)
		{
			// Must run before any projectile lands, since OnProjectileDone reads m_Spawner.
			m_IsDoingIntro = true;
			transform.position = m_Lane.GetPoint(0.0f);
			m_IntroTimer.m_OnDone = OnIntroTimerDone;
			m_Spawner = spawner;
			m_IsActive = true;
			m_IntroTimer.Start();
		}

		public void ShootProjectile(RaceBlastProjectile.eProjectileType projectileType = RaceBlastProjectile.eProjectileType.MORTAR)
		{
			m_MorbtosAnimations.Play(SHOOTING_CHARGE);
			m_MorbtosAnimations.PlayQueued(SHOOTING_HOLD);
			m_MorbtosAnimations.PlayQueued(SHOOTING_ANIM);
			m_CurrentProjectileType = projectileType;
			// Stays true until OnAttackAnimEnded; the controller reads it to avoid ordering a
			// second shot from a busy morbot.
			m_IsShootingProjectile = true;
		}

		public void StartOutro()
		{
			// Clearing m_IsActive stops Update from overriding the tween, and setting
			// m_IsDoingRecoil suppresses obstacle-hit shakes during the exit.
			m_IsActive = false;
			m_IsDoingRecoil = true;
			Hashtable args = new Hashtable();
			args.Add("position", m_Lane.StartAnchor + OUTRO_OFFSET);
			args.Add("time", 1f);
			args.Add("easetype", iTween.EaseType.linear);
			iTween.MoveTo(gameObject, args);
		}

		/// <summary>
		/// On Intro done, notifies listeners.
		/// </summary>
		protected void OnIntroTimerDone()
		{
			// Cleared so the intro completion fires only once per Initialize.
			m_IntroTimer.m_OnDone = null;

			m_IsDoingIntro = false;

			if (null != m_OnIntroCompleted)
			{
				m_OnIntroCompleted();
			}
		}

		/// <summary>
		/// on attack animation's end, go back to rolling and notify the shooting listener once.
		/// </summary>
		protected void OnAttackAnimEnded()
		{
			m_MorbtosAnimations.Play(ROLLING_ANIM);
			m_IsShootingProjectile = false;
			if(m_OnShootingDone != null)
			{
				m_OnShootingDone();
				// Cleared after the call, so a retry registered by the controller runs for one
				// shot only.
				m_OnShootingDone = null;
			}
		}

		/// <summary>
		/// Spawn obstacle at correct position
		/// </summary>
		protected void OnProjectileDone(RaceBlastProjectile.eProjectileType projectileType)
		{
			if(m_Spawner.NumberOfObjectsDodged >= m_Spawner.NumbersOfObjectsToDodge)
			{
				return;
			}

			if (m_Spawner != null) 
			{
				// The dictionary must hold an entry for projectileType, else the indexer throws;
				// which obstacle names are used depends on the dictionary last passed to
				// SetProjectileDictionnary.
				m_Spawner.ManualSpawnObstacle(m_CurrentLane, m_ProjectilesPrefabs[projectileType]);

				if(projectileType == RaceBlastProjectile.eProjectileType.MORTAR)
					MiniGameCameraHandler.Instance.ShakeCamera(0.5f);

				if (m_CrashSound != null)
				{
					AudioManager.Instance.PlaySFX(m_CrashSound);
				}
			}
		}

		/// <summary>
		/// On shot, moves the morbot backward quickly.
		/// </summary>
		protected void TriggerRecoilAnimation()
		{
			// Any running hit shake is stopped and the shake root reset first, so the recoil
			// starts from rest; the full kick is 0.2 s out and 0.6 s back.
			iTween.StopByName(m_ShakeRoot, OBSTACLE_HIT_ID);
			m_ShakeRoot.transform.localPosition = new Vector3(0.0f, 0.0f, -1f);

			Hashtable args = new Hashtable();
			args.Add("name", SHOOT_SHAKE_ID);
			args.Add("easetype", iTween.EaseType.linear);
			args.Add("islocal", true);
			args.Add("position", new Vector3(-30.0f, 30.0f, -1f));
			args.Add("time", .2f);
			args.Add("oncomplete", "OnShootRecoilDone");
			args.Add("oncompletetarget", gameObject);
			iTween.MoveTo(m_ShakeRoot, args);
			m_IsDoingRecoil = true;
		}

		protected void OnShootRecoilDone()
		{
			Hashtable args = new Hashtable();
			args.Add("name", SHOOT_SHAKE_ID);
			args.Add("islocal", true);
			args.Add("easetype", iTween.EaseType.linear);
			args.Add("position", new Vector3(0.0f, 0.0f, -1f));
			args.Add("time", .6f);
			args.Add("oncomplete", "OnMorbotBackToInitialPosition");
			args.Add("oncompletetarget", gameObject);
			iTween.MoveTo(m_ShakeRoot, args);
		}

		protected void OnMorbotBackToInitialPosition()
		{
			// Re-enables obstacle-hit shakes once the 0.8 s recoil has finished.
			m_IsDoingRecoil = false;
		}
		protected virtual void OnTriggerEnter(Collider other)
		{
			// If touched an obstacle, shake.
			if (other.GetComponent<RaceObstacle>() != null && m_ShakeRoot!= null && !m_IsDoingRecoil)
			{
				Hashtable args = new Hashtable();
				args.Add("name", OBSTACLE_HIT_ID);
				args.Add("islocal", false);
				args.Add("y", 10f);
				args.Add("x", 0f);
				args.Add("z", 0f);
				args.Add("time", .5f);
				iTween.ShakePosition(m_ShakeRoot, args);
			}
		}
	#endregion
}
