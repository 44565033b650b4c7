/*
 * Runs the dodge minigame's obstacle stream. It spawns jump or slide obstacles, detects which ones
 * touch the player, counts dodges, sends a civilian after enough dodges, and fires the completion
 * callback once enough civilians are rescued. Every obstacle's stop callback is SpawnObstacle, so
 * a new obstacle starts whenever one crosses the stop position; StartSpawning begins this chain.
 * Each unpaused frame, Update measures how far the current obstacle's front is from the prime. It
 * uses that distance to show a swipe hint and to ease the global time scale into and out of slow
 * motion, then box-casts the player collider to find touches. Initialize must run before Update or
 * StartSpawning.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace RescueBots.ZalvimexPrimeDodge
{
	public class ObstacleController : MonoBehaviour
	{
		protected Obstacle CurrentObstacle { get; set; }

		public bool IsIdle { get { return m_IsIdle; } set { m_IsIdle = value; } }
		
		private const string CONFIG_KEY_OBSTACLE_SPAWN_TIME = "DodgeMinigameObstacleSpawnTime";
		private const string CONFIG_KEY_OBSTACLE_MOVE_SPEED = "DodgeMinigameObstacleMoveSpeed";

		private const string CONFIG_KEY_MIN_BULLET_TIME_DISTANCE = "DodgeMinigameMinBulletTimeDistance";
		private const string CONFIG_KEY_MAX_BULLET_TIME_DISTANCE = "DodgeMinigameMaxBulletTimeDistance";

		private const string CONFIG_KEY_NB_CIVILIANS_REQUIRED = "DodgeMinigameNbCiviliansRequired";
		private const string CONFIG_KEY_DODGE_COUNT_FOR_CIVILIAN = "DodgeMinigameDodgeCountForCivilian";
		private const string CONFIG_KEY_HAND_HINT_DISTANCE = "DodgeMinigameDodgeHandHintDistance";

		private const string CONFIG_KEY_SLOW_TIME_SCALE = "DodgeMinigameSlowTimeScale";

		/// <summary>
		/// Once m_CurrentObstacleCounter exceeds this, SpawnObstacle forces the other kind, so at
		/// most three of one kind run in a row when both lists are filled.
		/// </summary>
		private const int MAX_SAME_OBSTACLE_IN_A_ROW = 3;

		private const float DEFAULT_OBSTACLE_SPAWN_TIME = 2.5f;
		private const float DEFAULT_OBSTACLE_MOVE_SPEED = 750f;
		private const int DEFAULT_NB_CIVILIANS_REQUIRED = 3;
		private const int DEFAULT_DODGE_COUNT_FOR_CIV = 3;
		private const float DEFAULT_SLOWMO_TIME_SCALE = 0.1f;

		private const float DEFAULT_MIN_BULLET_TIME_DISTANCE = 200f;
		private const float DEFAULT_MAX_BULLET_TIME_DISTANCE = 450f;

		private const float DEFAULT_HAND_HIND_DISTANCE = 300f;

		private const string SWIPE_UP_VO = "HINT_SWIPE_UP";
		private const string SWIPE_DOWN_VO = "HINT_SWIPE_DOWN";

		private const string SLOW_MO_LOOPING_SFX_TAG = "DODGE_SLOW_MO_LOOPING_SFX";
		
		[SerializeField] protected ProgressionBar m_ProgressBar;
		[SerializeField] protected Transform m_ObstaclesStopPosition;
		[SerializeField] protected Transform m_ObstaclesStartPosition;

		[SerializeField] private Collider m_PlayerCollider;
		[SerializeField] private ZalvimexPrimeDodgeContext m_ZalvimexPrimeContext;

		[SerializeField] private Civilian m_Civilian;
		
		[SerializeField] private List<Obstacle> m_JumpObstacles;
		[SerializeField] private List<Obstacle> m_SlideObstacles;

		[Header( "Swipe Hint" )]
		[SerializeField] private DynamicHandPathHint m_SwipeHint = null;
		[SerializeField] private Transform m_TopSwipeHintAnchor = null;
		[SerializeField] private Transform m_BottomSwipeHintAnchor = null;

		[Header( "SFX" )]
		[SerializeField] private AudioClip m_SlowMoLoopStartSFX = null;
		[SerializeField] private AudioClip m_SlowMoLoopSFX = null;
		[SerializeField] private AudioClip m_SlowMoLoopEndSFX = null;

		protected float m_ObstacleMoveSpeed;

		protected float m_PlayerLeftExtent;

		protected bool m_CanSpawnObstacles;
		
		protected bool m_LastObstacleWasJump;
		protected int m_CurrentObstacleCounter;
		protected int m_CurrentNbSuccessfulDodges;
		
		protected Action m_OnAllCiviliansRescued;

		private Vector3 m_PlayerColliderCenter;

		private Obstacle m_TempObstacle;

		private int m_NbObstaclesHit;
		private int m_HitLayers;
		private bool m_IsIdle;

		private bool m_IsInSlowMotion;
		private Timer m_SlowMotionTimer;
		private float m_SlowDownTime = 0.15f;
		private float m_SpeedUpTime = 0.15f;
		private float m_SlowMotionTimeScale;

		private float m_DistanceZalvimexToObstacle;
		private float m_MinBulletTimeDistance;
		private float m_MaxBulletTimeDistance;
		private float m_HandHintDistance;
		private bool m_PlayedHint;

		private bool m_SpawnCivilian;
		private int m_NbCiviliansRequired;
		private int m_CurrentNbCiviliansRescued;
		private int m_NbDodgesBeforeNextCivilian;

		/// <summary>
		/// Fixed buffer for BoxCastNonAlloc. At most five touches are handled per frame.
		/// </summary>
		private RaycastHit[] m_ObstaclesHit = new RaycastHit[5];
		
		protected virtual void Update()
		{
			if( PauseManager.Instance.IsPaused )
			{
				return;
			}

			// CheckSwipeHint refreshes m_DistanceZalvimexToObstacle, and CheckForBulletTime reads
			// it right after, so these two calls must stay in this order.
			CheckSwipeHint();
			CheckForBulletTime();

			if( m_SlowMotionTimer != null )
			{
				m_SlowMotionTimer.Update();
			}

			m_PlayerColliderCenter = m_PlayerCollider.transform.position;
			// The cast starts at z = -500 and sweeps along +z with no distance limit. It therefore
			// finds obstacle colliders at any depth ahead of that point that overlap the player's
			// x/y box.
			m_PlayerColliderCenter.z = -500f;
			m_NbObstaclesHit = Physics.BoxCastNonAlloc( m_PlayerColliderCenter, m_PlayerCollider.bounds.extents, Vector3.forward, m_ObstaclesHit, m_PlayerCollider.transform.rotation, float.PositiveInfinity, m_HitLayers );
			for( int i = 0; i < m_NbObstaclesHit; i++ )
			{
				if( m_ObstaclesHit[i].transform != null )
				{
					// The collider may sit on a child, so the Obstacle is looked up through the
					// parents.
					m_TempObstacle = m_ObstaclesHit[i].transform.GetComponentInParent<Obstacle>();
					if( m_TempObstacle != null )
					{
						// Hit disables the obstacle's collider. Later casts no longer find it, so
						// each obstacle is handled once per run, and its dodge callback no longer
						// fires. For a civilian, that means MissedCivilian is skipped.
						m_TempObstacle.Hit();
						// A civilian touched outside the prime's post-hit window counts as a
						// rescue. During that window, or for any other obstacle, the touch counts
						// as a hit on the prime.
						if( m_TempObstacle is Civilian && m_ZalvimexPrimeContext.IsZalvimexEnabled )
						{
							RescuedCivilian();
						}
						else // Found an obstacle, try to hit.
						{
							m_ZalvimexPrimeContext.HitObstacle();
						}
					}
				}
			}
		}
		
		private void OnDestroy()
		{
			m_OnAllCiviliansRescued = null;
		}
		
		public virtual void Initialize( Action onAllCiviliansRescued )
		{
			m_OnAllCiviliansRescued = onAllCiviliansRescued;
			
			// Bit mask for the single layer named Obstacle; the box cast only sees this layer.
			m_HitLayers = 1 << LayerMask.NameToLayer( "Obstacle" );
			
			m_ObstacleMoveSpeed = ConfigurationManager.Instance.GetFloatValue( CONFIG_KEY_OBSTACLE_MOVE_SPEED, DEFAULT_OBSTACLE_MOVE_SPEED );
			
			m_MinBulletTimeDistance = ConfigurationManager.Instance.GetFloatValue( CONFIG_KEY_MIN_BULLET_TIME_DISTANCE, DEFAULT_MIN_BULLET_TIME_DISTANCE );
			m_MaxBulletTimeDistance = ConfigurationManager.Instance.GetFloatValue( CONFIG_KEY_MAX_BULLET_TIME_DISTANCE, DEFAULT_MAX_BULLET_TIME_DISTANCE );
			
			m_NbCiviliansRequired = ConfigurationManager.Instance.GetIntValue( CONFIG_KEY_NB_CIVILIANS_REQUIRED, DEFAULT_NB_CIVILIANS_REQUIRED );
			m_NbDodgesBeforeNextCivilian = ConfigurationManager.Instance.GetIntValue( CONFIG_KEY_DODGE_COUNT_FOR_CIVILIAN, DEFAULT_DODGE_COUNT_FOR_CIV );

			m_HandHintDistance = ConfigurationManager.Instance.GetFloatValue( CONFIG_KEY_HAND_HINT_DISTANCE, DEFAULT_HAND_HIND_DISTANCE );
			m_SlowMotionTimeScale = ConfigurationManager.Instance.GetFloatValue( CONFIG_KEY_SLOW_TIME_SCALE, DEFAULT_SLOWMO_TIME_SCALE );
			
			InitializeProgressBar();
			
			// The x of the player collider's left edge. Obstacles count as dodged once their
			// collider's right edge passes left of it.
			m_PlayerLeftExtent = m_PlayerCollider.transform.position.x - m_PlayerCollider.bounds.extents.x;

			if( m_Civilian != null )
			{
				// The civilian's stop spawns the next obstacle too, so the chain goes on after it.
				m_Civilian.Initialize( m_ObstacleMoveSpeed, m_ObstaclesStopPosition.position.x, m_ObstaclesStartPosition.position.x, m_PlayerLeftExtent, SpawnObstacle );
			}
			for( int i = 0; i < m_JumpObstacles.Count; i++ )
			{
				m_JumpObstacles[i].Initialize( m_ObstacleMoveSpeed, m_ObstaclesStopPosition.position.x, m_ObstaclesStartPosition.position.x, m_PlayerLeftExtent, SpawnObstacle );
			}
			for( int i = 0; i < m_SlideObstacles.Count; i++ )
			{
				m_SlideObstacles[i].Initialize( m_ObstacleMoveSpeed, m_ObstaclesStopPosition.position.x, m_ObstaclesStartPosition.position.x, m_PlayerLeftExtent, SpawnObstacle );
			}

			m_SwipeHint.StopHint();
		}

		public virtual void StartSpawning()
		{
			m_CanSpawnObstacles = true;
			SpawnObstacle();
		}
		
		public virtual void Pause()
		{
		}

		public virtual void Resume() 
		{
		}

		public void EndSlowMotion()
		{
			m_IsIdle = false;

			if( m_IsInSlowMotion )
			{
				m_IsInSlowMotion = false;
				if( m_SlowMotionTimer == null )
				{
					m_SlowMotionTimer = new Timer( m_SpeedUpTime );
				}

				m_SlowMotionTimer.m_OnDone = OnSlowMotionEnd;
				m_SlowMotionTimer.m_OnUpdate = SpeedUp;
				m_SlowMotionTimer.Start( m_SpeedUpTime );

				AudioManager.Instance.StopLoopingSFX( SLOW_MO_LOOPING_SFX_TAG, false );
			}
		}

		protected virtual void SpawnObstacle()
		{
			// Once all required civilians are rescued, nothing starts, which ends the chain of
			// stop callbacks.
			if( m_CurrentNbCiviliansRescued >= m_NbCiviliansRequired )
			{
				return;
			}

			m_PlayedHint = false;
			// This flag is set for each new obstacle and cleared by EndSlowMotion. Hints and slow
			// motion only run while it is set.
			m_IsIdle = true;
			bool spawnJump;
			if( m_SpawnCivilian && m_Civilian != null )
			{
				// The civilian path also falls through to the jump branch below, so a jump
				// obstacle starts alongside it and becomes CurrentObstacle.
				spawnJump = true;
				m_SpawnCivilian = false;
				m_Civilian.StartMoving( MissedCivilian );
			}
			else
			{
				if( m_JumpObstacles.Count > 0 && m_SlideObstacles.Count > 0 )
				{
					m_CurrentObstacleCounter++;
					// Integer Random.Range excludes its upper bound, so this returns 0 or 1, an
					// even chance of either kind.
					spawnJump = UnityEngine.Random.Range( 0, 2 ) == 0 ? true : false;
				}
				else if( m_JumpObstacles.Count > 0 )
				{
					spawnJump = true;
				}
				else if( m_SlideObstacles.Count > 0 )
				{
					spawnJump = false;
				}
				else
				{
					Debug.Log("No obstacles found!");
					return;
				}

				// Example: after three jumps the counter is 3. The next call raises it to 4, which
				// is above 3, so a slide is forced and the branch below resets the counter to 1.
				if( m_CurrentObstacleCounter > MAX_SAME_OBSTACLE_IN_A_ROW )
				{
					if( m_LastObstacleWasJump )
					{
						spawnJump = false;
					}
					else
					{
						spawnJump = true;
					}
				}
			}

			if( spawnJump )
			{
				if( m_LastObstacleWasJump == false )
				{
					m_CurrentObstacleCounter = 1;
					m_LastObstacleWasJump = true;
				}

				// A random obstacle of this kind is tried first.
				int obstacleIndex = UnityEngine.Random.Range( 0, m_JumpObstacles.Count );

				if( !m_JumpObstacles[obstacleIndex].IsMoving )
				{
					CurrentObstacle = m_JumpObstacles[obstacleIndex];
					m_JumpObstacles[obstacleIndex].StartMoving( SuccessfulDodge );
				}
				else
				{
					// If the random pick is still moving, the first idle one is used. If none is
					// idle, nothing starts this call and CurrentObstacle keeps its old value.
					for( int i = 0; i < m_JumpObstacles.Count; i++ )
					{
						if( !m_JumpObstacles[i].IsMoving )
						{
							CurrentObstacle = m_JumpObstacles[i];
							m_JumpObstacles[i].StartMoving( SuccessfulDodge );
							break;
						}
					}
				}
			}
			else
			{
				if( m_LastObstacleWasJump == true )
				{
					m_CurrentObstacleCounter = 1;
					m_LastObstacleWasJump = false;
				}

				int obstacleIndex = UnityEngine.Random.Range( 0, m_SlideObstacles.Count );
				if( !m_SlideObstacles[obstacleIndex].IsMoving )
				{
					CurrentObstacle = m_SlideObstacles[obstacleIndex];
					m_SlideObstacles[obstacleIndex].StartMoving( SuccessfulDodge );
				}
				else
				{
					for( int i = 0; i < m_SlideObstacles.Count; i++ )
					{
						if( !m_SlideObstacles[i].IsMoving )
						{
							CurrentObstacle = m_SlideObstacles[i];
							m_SlideObstacles[i].StartMoving( SuccessfulDodge );
							break;
						}
					}
				}
			}
		}

		protected virtual void SuccessfulDodge()
		{
			m_CurrentNbSuccessfulDodges++;
			// With the default of 3, the third dodge sets the flag and the next SpawnObstacle call
			// sends the civilian. The count resets only on a rescue or a missed civilian.
			if( m_CurrentNbSuccessfulDodges >= m_NbDodgesBeforeNextCivilian )
			{
				m_SpawnCivilian = true;
			}
		}

		protected virtual void RescuedCivilian()
		{
			m_ProgressBar.AddSuccess();
			// After a rescue, a full new run of dodges is needed before the next civilian.
			m_CurrentNbSuccessfulDodges = 0;
			m_CurrentNbCiviliansRescued++;

			if( m_CurrentNbCiviliansRescued >= m_NbCiviliansRequired )
			{
				if( m_OnAllCiviliansRescued != null )
				{
					m_OnAllCiviliansRescued();
					// Nulled so completion fires only once, even if more civilians are touched
					// afterwards.
					m_OnAllCiviliansRescued = null;
				}
			}
		}

		protected virtual void InitializeProgressBar()
		{
			// In this base version the bar counts rescued civilians, one step per RescuedCivilian.
			m_ProgressBar.Init( m_NbCiviliansRequired );
		}

		protected void PlaySwipeHint( bool swipeUp )
		{
			if( swipeUp )
			{
				if( !VOController.Instance.IsVOPlaying )
				{
					VOController.Instance.PlayVO( new VOController.sVOInfo( SWIPE_UP_VO ), null );
				}

				// The hand hint always plays; only the voice line waits for any playing VO. Up
				// runs from the bottom anchor to the top anchor, and down runs the other way.
				m_SwipeHint.StartHint( m_BottomSwipeHintAnchor.position, m_TopSwipeHintAnchor.position );
			}
			else
			{
				if( !VOController.Instance.IsVOPlaying )
				{
					VOController.Instance.PlayVO( new VOController.sVOInfo( SWIPE_DOWN_VO ), null );
				}

				m_SwipeHint.StartHint( m_TopSwipeHintAnchor.position, m_BottomSwipeHintAnchor.position );
			}
		}

		protected void CheckForBulletTime()
		{
			if( CurrentObstacle != null && m_IsIdle )
			{
				// Slow motion starts while the obstacle's front is between the min and max
				// distances ahead (defaults 200 and 450), and it ends once the front comes within
				// the min. For example, slow motion starts at 300 and ends at 150.
				if( !m_IsInSlowMotion && m_DistanceZalvimexToObstacle < m_MaxBulletTimeDistance && m_DistanceZalvimexToObstacle > m_MinBulletTimeDistance )
				{
					StartSlowMotion();
				}
				else if( m_IsInSlowMotion && m_DistanceZalvimexToObstacle < m_MinBulletTimeDistance )
				{
					EndSlowMotion();
				}
			}
		}

		protected void CheckSwipeHint()
		{
			if( CurrentObstacle != null )
			{
				// This value is positive while the obstacle's front is to the right of the prime,
				// and it shrinks as the obstacle approaches.
				m_DistanceZalvimexToObstacle = CurrentObstacle.FrontPosition.x - m_ZalvimexPrimeContext.PrimeAnimator.transform.position.x;
				if( m_PlayedHint == false && m_DistanceZalvimexToObstacle < m_HandHintDistance )
				{
					m_PlayedHint = true;
					if( m_IsIdle )
					{
						// The hint direction follows the last spawned kind, so jump obstacles ask
						// for a swipe up. It plays at most once per spawn, because m_PlayedHint
						// resets only in SpawnObstacle.
						PlaySwipeHint( m_LastObstacleWasJump );
					}
				}
			}
		}

		private void MissedCivilian()
		{
			// This is the civilian's dodge callback. Letting it pass untouched resets the dodge
			// count, so another full run of dodges is needed before the next civilian.
			m_CurrentNbSuccessfulDodges = 0;
		}
		
		private void StartSlowMotion()
		{
			m_IsInSlowMotion = true;
			// One Timer is shared by both ramps. Each ramp swaps in its own update and done
			// handlers before starting it.
			if( m_SlowMotionTimer == null )
			{
				m_SlowMotionTimer = new Timer( m_SlowDownTime );
			}

			m_SlowMotionTimer.m_OnDone = OnSlowMotionStarted;
			m_SlowMotionTimer.m_OnUpdate = SlowDown;
			m_SlowMotionTimer.Start( m_SlowDownTime );

			AudioManager.Instance.PlayLoopingSFX( SLOW_MO_LOOPING_SFX_TAG, m_SlowMoLoopStartSFX, m_SlowMoLoopSFX, m_SlowMoLoopEndSFX, 1f, false );
		}

		private void OnSlowMotionStarted()
		{
			// This applies only while still in slow motion. If EndSlowMotion already cleared the
			// flag, the scale is left to SpeedUp.
			if( m_IsInSlowMotion )
			{
				DodgeController.GlobalTimeScale = m_SlowMotionTimeScale;
			}
		}
		
		private void OnSlowMotionEnd()
		{
			DodgeController.GlobalTimeScale = 1f;
		}

		private void SlowDown()
		{
			if( m_IsInSlowMotion )
			{
				// Interpolates from 1 to the slow scale by the timer's ratio. With the default of
				// 0.1, a ratio of 0.5 gives 0.55.
				DodgeController.GlobalTimeScale = Mathf.Lerp( 1f, m_SlowMotionTimeScale, m_SlowMotionTimer.Ratio );
			}
		}

		private void SpeedUp()
		{
			// The reverse ramp. With the default of 0.1, a ratio of 0.5 gives 0.55, and
			// OnSlowMotionEnd then sets exactly 1.
			DodgeController.GlobalTimeScale = Mathf.Lerp( m_SlowMotionTimeScale, 1f, m_SlowMotionTimer.Ratio  );
		}
	}
}
