/*
 * Drives one pooled laser-minigame projectile. It moves from a start point to a target by linear
 * interpolation, swaps between default and targeted (shaking) animations as its targeted flag
 * flips, and plays an explode sequence when released. Initialize must run first: it reads the
 * configured speed, finds the child collider and flipper, and builds the explode timer.
 * UpdateMoveTime fixes start, target and travel time, and each later UpdatePosition call moves it
 * on by delta time scaled by LaserController.GlobalTimeScale. Release hides it until the explode
 * timer ends, and then ExplodeTimerFinished parks it offscreen with collider and renderer restored
 * for reuse.
 */
using TelraTia.LandanoAnimations;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RescueBots.BumblebeeLaser
{
    public class Projectile : MonoBehaviour
    {
        private const string CONFIG_KEY_PROJECTILE_SPEED = "LaserMinigameProjectileSpeed";

        protected const string POWER_UP_START_ANIM = "ChargingStart";
        protected const string POWER_UP_LOOP_ANIM = "ChargingLoop";
        protected const string POWER_UP_STOP_ANIM = "ChargingEnd";

        /// <summary>
        /// Fallback speed in units per second when the configuration has no value for the speed
        /// key; at 100, a 500-unit path takes 5 seconds.
        /// </summary>
        protected const float PROJECTILE_SPEED = 100f;

        [SerializeField]
        protected LandanoAnimator m_Animator;
        [SerializeField]
        protected string m_DefaultAnimation;
        [SerializeField]
        protected string m_TargetedAnimation;
        [SerializeField]
        protected string m_ExplodeAnimation;
        [SerializeField]
        protected TapHint m_Hint;

        [Space]
        [SerializeField]
        protected string m_OnEnabledSFX;

        [Space]
        [SerializeField]
        protected Renderer m_Renderer;
        [SerializeField]
        protected LandanoAnimator m_ExplosionAnimator;
        [SerializeField]
        protected string m_ExplosionDefaultAnimation;
        [SerializeField]
        protected List<string> m_DestroyedSFX;

        [SerializeField]
        protected ShakeTransform m_Shake;

        [Header("Clipping")]
        [SerializeField]
        protected Transform m_Clipping1;
        [SerializeField]
        protected Transform m_Clipping2;

        /// <summary>
        /// Set once in Initialize from the caller's running counter.
        /// </summary>
        protected int m_Id;
        /// <summary>
        /// Set true in Initialize and returned as is by the base CanMove.
        /// </summary>
        protected bool m_CanMove;
        protected bool m_IsEnabled;
        protected bool m_IsTargeted;

        protected Collider m_Collider;
        protected Flipper m_Flipper;

        /// <summary>
        /// Seconds of scaled time spent on the current leg; UpdateMoveTime resets it to zero.
        /// </summary>
        protected float m_CurrentMoveTime;
        /// <summary>
        /// Total seconds the current leg should take, computed as distance divided by speed.
        /// </summary>
        protected float m_MoveTime;
        protected float m_Speed;
        protected Vector3 m_StartPosition;
        protected Vector3 m_TargetPosition;

        /// <summary>
        /// Stays null when neither explode clip has a length above zero; Release then resets the
        /// projectile at once.
        /// </summary>
        protected Timer m_ExplodeTimer;

        /// <summary>
        /// Where ExplodeTimerFinished parks the projectile after its explosion.
        /// </summary>
        protected Vector3 m_OffscreenPosition;

        /// <summary>
        /// Records that a hint was asked for, even when the projectile was not yet enabled and the
        /// hint could not start.
        /// </summary>
        private bool m_IsShowingHint;

        /// <summary>
        /// Seconds the projectile has been targeted in total; only Release clears it.
        /// </summary>
        public float CurrentTargetedTime { get; set; }

        public bool IsTargeted
        {
            get { return m_IsTargeted; }
            // Animations change only on a real transition, so setting the same value again does
            // not restart the current clip.
            set
            {
                if (!m_IsTargeted && value)
                {
                    PlayTargetedAnimation();
                }
                else if (m_IsTargeted && !value)
                {
                    PlayDefaultAnimation();
                }

                m_IsTargeted = value;
            }
        }

        public Collider Collider
        {
            get { return m_Collider; }
        }

        public virtual bool IsEnabled
        {
            get { return m_IsEnabled; }
            // The enable sound plays only on the false-to-true transition.
            set
            {
                if (!m_IsEnabled && value)
                {
                    AudioManager.Instance.PlaySFX(m_OnEnabledSFX);
                }

                m_IsEnabled = value;
            }
        }

        public Flipper Flipper
        {
            get { return m_Flipper; }
        }

        public Vector3 ClippingPosition1
        {
            get { return m_Clipping1.position; }
        }

        public Vector3 ClippingPosition2
        {
            get { return m_Clipping2.position; }
        }

        public int Id
        {
            get { return m_Id; }
        }

        public bool IsShowingHint
        {
            get { return m_IsShowingHint; }
        }

        /// <summary>
        /// Reads 0 and ignores writes when no animator is assigned.
        /// </summary>
        public float AnimationSpeed
        {
            get
            {
                if (m_Animator != null)
                {
                    return m_Animator.Speed;
                }
                return 0f;
            }
            set
            {
                if (m_Animator != null)
                {
                    m_Animator.Speed = value;
                }
            }
        }

        /// <summary>
        /// Only ticks the explode timer, and not while paused; movement is driven from outside
        /// through UpdatePosition.
        /// </summary>
        protected virtual void Update()
        {
            if (PauseManager.Instance.IsPaused)
            {
                return;
            }
            if (m_ExplodeTimer != null && m_ExplodeTimer.IsStarted)
            {
                m_ExplodeTimer.Update();
            }
        }

        /// <summary>
        /// Must run before any other call, because it sets the speed, collider, flipper and explode
        /// timer that the rest of the class uses.
        /// </summary>
        public virtual void Initialize(Transform parent, Vector3 offscreenPosition, int id)
        {
            m_Id = id;

            LoadSpeedValue();

            transform.parent = parent;

            m_CanMove = true;

            m_Collider = GetComponentInChildren<Collider>();
            m_Flipper = GetComponentInChildren<Flipper>();

            m_OffscreenPosition = offscreenPosition;

            float explodeDuration = 0;
            float explosionDuration = 0;

            if (m_Animator != null)
            {
                explodeDuration = m_Animator.GetAnimationClipLength(m_ExplodeAnimation);
            }

            if (m_ExplosionAnimator != null)
            {
                explosionDuration = m_ExplosionAnimator.GetAnimationClipLength(m_ExplosionDefaultAnimation);
            }

            // The timer lasts as long as the longer of the two clips, so neither explode animation
            // is cut short by the reset. For example, clips of 0.8 s and 1.2 s give a 1.2 s timer.
            if (explodeDuration > 0 || explosionDuration > 0)
            {
                m_ExplodeTimer = new Timer(explodeDuration > explosionDuration ? explodeDuration : explosionDuration, false);
                m_ExplodeTimer.IsHandlingPauseManager = true;
                m_ExplodeTimer.m_OnDone = ExplodeTimerFinished;
            }

            if (m_ExplosionAnimator != null)
            {
                m_ExplosionAnimator.gameObject.SetActive(false);

            }

            PlayDefaultAnimation();

            m_Hint.StopHint();
        }

        /// <summary>
        /// The base version ignores both arguments and only reports m_CanMove.
        /// </summary>
        public virtual bool CanMove(Vector3 playerPosition, float maxDistance)
        {
            return m_CanMove;
        }

        /// <summary>
        /// Turns the projectile into an explosion that takes no input. The collider is off so
        /// nothing can touch it, the hint and renderer are hidden, and the explosion animator shows
        /// until the explode timer runs out.
        /// </summary>
        public virtual void Release(bool playSFX = true)
        {
            IsEnabled = false;
            CurrentTargetedTime = 0;

            m_Collider.enabled = false;

            HideHint();

            if (m_Animator != null)
            {
                Hashtable param = new Hashtable();
                // ClampForever holds the last frame of the explode clip until ExplodeTimerFinished
                // replays the default clip.
                param.Add(LandanoAnimator.eAnimationParameters.WRAP_MODE, WrapMode.ClampForever);
                m_Animator.Play(m_ExplodeAnimation, param);
            }

            if (m_ExplosionAnimator != null)
            {
                m_ExplosionAnimator.gameObject.SetActive(true);
                m_ExplosionAnimator.Play(m_ExplosionDefaultAnimation);
            }

            if (m_Renderer != null)
            {
                m_Renderer.enabled = false;
            }

            if (playSFX)
            {
                // The integer overload of Random.Range excludes its upper bound, so every index of
                // the list can be picked.
                AudioManager.Instance.PlaySFX(m_DestroyedSFX[UnityEngine.Random.Range(0, m_DestroyedSFX.Count)]);
            }

            if (m_ExplodeTimer != null)
            {
                m_ExplodeTimer.Start();
            }
            else
            {
                // With no timer, the reset happens inside this same call.
                ExplodeTimerFinished();
            }
        }

        public virtual void UpdateSpawnCounter(float spawnTime)
        {
            //do nothing
        }

        /// <summary>
        /// Starts a new leg from the current position. The travel time is distance over m_Speed, so
        /// 300 units at 100 per second gives 3 seconds.
        /// </summary>
        public virtual void UpdateMoveTime(Vector3 target)
        {
            m_CurrentMoveTime = 0;
            m_TargetPosition = target;
            m_StartPosition = transform.position;
            m_MoveTime = Vector3.Distance(m_StartPosition, m_TargetPosition) / m_Speed;
        }

        public virtual void UpdatePosition()
        {
            if (m_Animator != null)
            {
                // Keeps the animation in step with the same global slow-motion scale as the
                // movement.
                m_Animator.Speed = LaserController.GlobalTimeScale;
            }

            // Progress is scaled by the global time scale, so at 0.1 a leg takes ten times as
            // long. Vector3.Lerp clamps the ratio at 1, so the projectile stops at the target.
            m_CurrentMoveTime += Time.deltaTime * LaserController.GlobalTimeScale;
            transform.position = Vector3.Lerp(m_StartPosition, m_TargetPosition, m_CurrentMoveTime / m_MoveTime);
        }

        /// <summary>
        /// The flag is set even when the hint cannot start, because the controller skips
        /// projectiles whose IsShowingHint is already true.
        /// </summary>
        public void ShowHint()
        {
            m_IsShowingHint = true;

            if (m_IsEnabled && m_Hint != null)
            {
                m_Hint.StartHint();
            }
        }

        public void HideHint()
        {
            m_IsShowingHint = false;

            if (m_Hint != null)
            {
                m_Hint.StopHint();
            }
        }

        protected virtual void PlayDefaultAnimation()
        {
            if (m_Animator != null)
            {
                m_Animator.Play(m_DefaultAnimation);
            }
            if (m_Shake != null)
            {
                m_Shake.StopShaking();
            }
        }

        /// <summary>
        /// Loops the targeted clip and starts shaking; PlayDefaultAnimation undoes both.
        /// </summary>
        protected virtual void PlayTargetedAnimation()
        {
            if (m_Animator != null)
            {
                Hashtable param = new Hashtable();
                param.Add(LandanoAnimator.eAnimationParameters.WRAP_MODE, WrapMode.Loop);
                m_Animator.Play(m_TargetedAnimation, param);
            }
            if (m_Shake != null)
            {
                m_Shake.Shake();
            }
        }

        /// <summary>
        /// Puts the projectile back in its spawnable state after an explosion: collider and
        /// renderer on, default clip playing, explosion hidden and position offscreen.
        /// </summary>
        protected virtual void ExplodeTimerFinished()
        {
            m_Collider.enabled = true;
            transform.position = m_OffscreenPosition;
            PlayDefaultAnimation();

            if (m_Renderer != null)
            {
                m_Renderer.enabled = true;
            }

            if (m_ExplosionAnimator != null)
            {
                m_ExplosionAnimator.gameObject.SetActive(false);
            }
        }

        protected virtual void LoadSpeedValue()
        {
            // Reads the configured speed on each Initialize and falls back to PROJECTILE_SPEED.
            m_Speed = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_PROJECTILE_SPEED, PROJECTILE_SPEED);
        }
    }
}
