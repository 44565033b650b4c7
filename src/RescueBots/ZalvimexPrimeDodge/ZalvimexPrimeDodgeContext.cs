/*
 * Drives the player character's state machine in the dodge minigame. It turns quick vertical
 * swipes into Jump or Slide calls on the current state, flashes the player's material after a hit,
 * and relays pause, resume and end-of-game callbacks. Initialize gives every non-particle renderer
 * one shared material copy so the flash recolors them together, then initializes every state and
 * enters idle. HitObstacle marks the prime as hit for a configured time. While that lasts,
 * IsZalvimexEnabled is false, and the obstacle controller reads that flag to choose between a
 * rescue and a hit.
 */
using UnityEngine;
using System;
using TelraTia.LandanoAnimations;

namespace RescueBots.ZalvimexPrimeDodge
{
	public class eZalvimexPrimeDodgeStateId : TypeSafeEnum
	{
		public static implicit operator eZalvimexPrimeDodgeStateId( string value ) { return TypeSafeEnum.ImplicitOperator( value ) as eZalvimexPrimeDodgeStateId; }
		public static eZalvimexPrimeDodgeStateId END_STATE = new eZalvimexPrimeDodgeStateId();
		public static eZalvimexPrimeDodgeStateId IDLE_STATE = new eZalvimexPrimeDodgeStateId();
		public static eZalvimexPrimeDodgeStateId JUMP_STATE = new eZalvimexPrimeDodgeStateId();
		public static eZalvimexPrimeDodgeStateId SLIDE_STATE = new eZalvimexPrimeDodgeStateId();
	}
	
	public class ZalvimexPrimeDodgeContext : CommonContext, IPausable
	{
		public LandanoAnimator PrimeAnimator { get { return m_PrimeAnimator; } }
		public Transform SlideScaleTransform { get { return m_SlideScaleTransform; } }
		public bool IsMinigameFinished {  get; private set; }

		public float TimeSinceLastPlayedHitVO { get; set; }

		/// <summary>
		/// This is false for the configured hit time after each HitObstacle, with a default of 1.5
		/// seconds.
		/// </summary>
		public bool IsZalvimexEnabled { get { return !m_IsPrimeHit; } }

		private const float CAMERA_DISTANCE = 300f;
		private const float SWIPE_MAX_TIME = 1f;
		private const float SWIPE_MIN_DISTANCE = 100f;

		private const string PRIME_HIT_TIME = "DodgeMinigameZalvimexPrimeHitTime";

		private const float DEFAULT_PRIME_HIT_TIME = 1.5f;

		[SerializeField] private Transform m_PlayerTransform;
		[SerializeField] private LandanoAnimator m_PrimeAnimator;
		[SerializeField] private AnimationCurve m_PrimeHitAnimationCurve;
		[SerializeField] private Transform m_SlideScaleTransform;

		private float m_CurrentTime;
		private float m_PrimeHitTime;
		private float m_CurrentHitTime;

		private bool m_IsPrimeHit;
		private Color m_PrimeColor;
		private Material m_PrimeMaterial;

		private Vector3 m_TouchStartPosition;
		private Vector3 m_OnTouchEndPosition;

		private Action m_OnPause;
		private Action m_OnResume;

		private Action m_OnContextDone;

		private PausableComponent m_PausableComponent;

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if( m_PrimeMaterial != null )
			{
				Destroy( m_PrimeMaterial );
				m_PrimeMaterial = null;
			}

			m_OnPause = null;
			m_OnResume = null;
			m_OnContextDone = null;

			if( m_PausableComponent != null )
			{
				m_PausableComponent.Unregister();
				m_PausableComponent = null;
			}
		}

		public void Initialize( Action onPause, Action onResume )
		{
			base.Init();
			Renderer[] playerRenderers = m_PlayerTransform.GetComponentsInChildren<Renderer>();
			// Instantiating the first renderer's material makes a copy, so recoloring it leaves
			// the shared asset alone. OnDestroy destroys the copy.
			m_PrimeMaterial = Instantiate( playerRenderers[0].sharedMaterial );
			for( int i = 0; i < playerRenderers.Length; i++ )
			{
				// Particle renderers keep their own materials.
				if( playerRenderers[i] is ParticleSystemRenderer == false )
				{
					playerRenderers[i].sharedMaterial = m_PrimeMaterial;
				}
			}
			playerRenderers = null;
			
			m_PrimeHitTime = ConfigurationManager.Instance.GetFloatValue( PRIME_HIT_TIME, DEFAULT_PRIME_HIT_TIME );
			m_PrimeColor = Color.white;

			for( int i = 0; i < m_States.Count; i++ )
			{
				( (ZalvimexPrimeDodgeState)m_States[i] ).Initialize();
			}
			m_PausableComponent = new PausableComponent( this );
			
			SetCurrentState( eZalvimexPrimeDodgeStateId.IDLE_STATE );
			m_OnPause = onPause;
			m_OnResume = onResume;
		}
		
		public override void OnTouchBegan( TouchEvent evt )
		{
			base.OnTouchBegan( evt );
			m_CurrentTime = 0f;
			// Touch points become world points at a fixed depth of 300, so SWIPE_MIN_DISTANCE is
			// measured in world units. m_CurrentTime restarts here and grows in Update.
			m_TouchStartPosition = CameraManager.Instance.MainCamera.ScreenToWorldPoint( new Vector3( evt.position.x, evt.position.y, CAMERA_DISTANCE ) );
		}
		
		public override void OnTouchEnded(TouchEvent evt)
		{
			base.OnTouchEnded(evt);
			m_OnTouchEndPosition = CameraManager.Instance.MainCamera.ScreenToWorldPoint( new Vector3( evt.position.x, evt.position.y, CAMERA_DISTANCE ) );
			// A swipe needs under 1 second and more than 100 units of vertical travel. For
			// example, up 150 in 0.4 seconds jumps and down 150 slides, while 80 either way, or
			// any swipe slower than 1 second, does nothing.
			if( m_CurrentTime < SWIPE_MAX_TIME )
			{
				if( m_OnTouchEndPosition.y - m_TouchStartPosition.y > SWIPE_MIN_DISTANCE )
				{
					( (ZalvimexPrimeDodgeState)m_CurrentState ).Jump();
				}
				else if( m_TouchStartPosition.y - m_OnTouchEndPosition.y > SWIPE_MIN_DISTANCE )
				{
					( (ZalvimexPrimeDodgeState)m_CurrentState ).Slide();
				}
			}
		}

		public void HitObstacle()
		{
			// Restarting the flash timer means repeat hits extend the window from the latest hit.
			m_CurrentHitTime = 0f;
			m_IsPrimeHit = true;
			( (ZalvimexPrimeDodgeState) CurrentState ).Hit();
		}

		public void MinigameFinished( Action onContextDone )
		{
			// Stores the callback. OnContextDone, called when the end state begins, runs it once.
			IsMinigameFinished = true;
			m_OnContextDone = onContextDone;
		}
		
		public void OnContextDone()
		{
			if( m_OnContextDone != null )
			{
				m_OnContextDone();
				m_OnContextDone = null;
			}
		}

		public void UpdateAnimationSpeed( float speed )
		{
			// Animation speed is left unchanged while in the jump state.
			if( m_CurrentState != null && m_CurrentState.StateId != eZalvimexPrimeDodgeStateId.JUMP_STATE )
			{
				m_PrimeAnimator.Speed = speed;
			}
		}
		
		protected override void Update()
		{
			base.Update();
			// While paused, the swipe clock and the hit flash both stop advancing.
			if( PauseManager.Instance.IsPaused )
			{
				return;
			}

			m_CurrentTime += Time.deltaTime;
			if( m_IsPrimeHit )
			{
				m_CurrentHitTime += Time.deltaTime;
				// Green and blue follow the curve over normalized hit time, while red stays 1 from
				// the white start, so curve values below 1 tint the player red. For example, with
				// a hit time of 1.5, at 0.75 seconds the curve is evaluated at 0.5.
				m_PrimeColor.g = m_PrimeHitAnimationCurve.Evaluate( m_CurrentHitTime / m_PrimeHitTime );
				m_PrimeColor.b = m_PrimeColor.g;
				m_PrimeMaterial.color = m_PrimeColor;
				if( m_CurrentHitTime > m_PrimeHitTime )
				{
					m_IsPrimeHit = false;
				}
			}
		}
		
		public void OnPause()
		{
			m_PrimeAnimator.PauseAnimation();

			if( m_OnPause != null )
			{
				m_OnPause();
			}
		}
		
		public void OnResume()
		{
			m_PrimeAnimator.ResumeAnimation();

			if( m_OnResume != null )
			{
				m_OnResume();
			}
		}
	}
}
