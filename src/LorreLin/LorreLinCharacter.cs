/*
 * Player character for a smash minigame. Initialize loads tuning values from ConfigurationManager
 * and must run before Seek or a collision, since those use the loaded values and the controller
 * reference. Seek eases the character horizontally toward a point. OnCollision plays a hit
 * animation and starts a stun that tints the sprites. EnableSlowMotion ramps the controller's
 * GlobalTimeScale between 1 and the slow-motion scale, and starts or stops a move hint and a
 * looping sound. Both timers are ticked from Update only while the game is not paused.
 */
using System.Linq;
using UnityEngine;

namespace LorreLin
{
    public class LorreLinCharacter : MonoBehaviour
    {
        // Config keys
        private const string CONFIG_KEY_SEEK_SPEED = "SmashMinigameSeekSpeed";
        private const string CONFIG_KEY_STUN_TIME = "SmashMinigameStunTime";
        private const string CONFIG_KEY_SLOW_MOTION_TIME_SCALE = "SmashMinigameSlowMotionTimeScale";
        private const string CONFIG_KEY_SLOW_DOWN_TIME = "SmashMinigameSlowDownTime";
        private const string CONFIG_KEY_SPEED_UP_TIME = "SmashMinigameSpeedUpTime"; 

        // Defaults
        private const float DEFAULT_SEEK_SPEED = 10f;
        private const float DEFAULT_STUN_TIME = 2f;
        private const float DEFAULT_SLOW_MOTION_TIME_SCALE = 0.1f;
        private const float DEFAULT_SLOW_DOWN_TIME = 0.15f;
        private const float DEFAULT_SPEED_UP_TIME = 0.4f;

        // Others
        private const float DRAG_THRESHOLD = 15f;

        // SFX
        private const string SLOW_MO_LOOPING_SFX_TAG = "SMASH_SLOW_MO_LOOPING_SFX";

        [SerializeField]
        private Collider m_Collider;

        /// <summary>
        /// Used as a per-second Lerp factor in Seek.
        /// </summary>
        private float m_SeekSpeed;

        [SerializeField]
        private CharacterAnimationController m_Animation;

        [SerializeField]
        private Color m_StunColor;

        [SerializeField]
        private AnimationCurve m_StunAnimationCurve;

        private float m_StunTime;
        private Timer m_StunTimer;

        private float m_SlowMotionTimeScale;
        private float m_SlowDownTime;
        private float m_SpeedUpTime;
        /// <summary>
        /// Holds the direction of the current ramp, and the slow-motion timer callbacks read it to
        /// pick their endpoints.
        /// </summary>
        private bool m_InSlowMotion;
        private Timer m_SlowMotionTimer;

        [SerializeField]
        private DynamicHandPathHint m_MoveHint;

        [Header("SFX")]

        [SerializeField]
        private AudioClip m_SlowMoLoopStartSFX;

        [SerializeField]
        private AudioClip m_SlowMoLoopSFX;

        [SerializeField]
        private AudioClip m_SlowMoLoopEndSFX;

        private ZalvimexSmashController m_Controller;

        public Collider Collider
        {
            get { return m_Collider; }
        }

        /// <summary>
        /// Replaced in Initialize by every active LandanoSprite under this object; these sprites
        /// are tinted during a stun.
        /// </summary>
        private System.Collections.Generic.List<LandanoSprite> m_Sprites = new System.Collections.Generic.List<LandanoSprite>();

        private void Update()
        {
            // While paused, neither timer advances, so a stun flash or a time-scale ramp freezes
            // where it is.
            if(PauseManager.Instance.IsPaused == false)
            {
                if (m_SlowMotionTimer != null)
                {
                    m_SlowMotionTimer.Update();
                }
                if (m_StunTimer != null)
                {
                    m_StunTimer.Update();
                }
            }
        }

        private void OnDestroy()
        {
            StopLoopingSFX();
        }

        public void Initialize()
        {
            LoadConfigValues();
            m_Controller = ZalvimexSmashController.CastedInstance;
            m_Sprites = GetComponentsInChildren<LandanoSprite>().ToList();
        }

        public void Seek(Vector3 worldPos, MinMaxFloat? bounds = null)
        {
            // Lock to zAxis
            worldPos.z = transform.position.z;

            // Only move when exceed minimum threshold
            if (Mathf.Abs((worldPos - transform.position).x) < DRAG_THRESHOLD)
                return;

            // Vector3.Lerp clamps its factor to 1. With the default speed 10 and a delta time of
            // 0.016, for example, the factor is 0.16: from x=0 toward a touch at x=100, the
            // destination becomes x=16.
            Vector3 dest = Vector3.Lerp(transform.position, worldPos, m_SeekSpeed * Time.deltaTime);
            // The destination itself is clamped, so a character outside the bounds is pulled back
            // inside on its next move.
            if (bounds != null)
                dest.x = Mathf.Clamp(dest.x, bounds.Value.Min, bounds.Value.Max);

            //Locked yAxis
            dest.y = transform.position.y;

            // Fed the signed horizontal distance moved this frame, so a stationary frame drives the
            // move animation with zero.
            m_Animation.UpdateMoveAnimation((dest - transform.position).x);

            transform.position = dest;
        }

        public void OnCollision()
        {
            m_Animation.PlayHitAnimation();

            // A collision during a stun replays the hit animation but does not restart the stun,
            // because Stun only starts a timer that is not already running.
            Stun();
        }

        public void EnableSlowMotion(bool isEnabled, Vector3 freeLanePosition)
        {
            // Calls that repeat the current mode do nothing, so the hint and the looping sound
            // start at most once per change.
            if (m_InSlowMotion != isEnabled)
            {
                m_InSlowMotion = isEnabled;

                if (m_SlowMotionTimer == null)
                {
                    m_SlowMotionTimer = new Timer(m_SlowDownTime);
                    m_SlowMotionTimer.m_OnUpdate = OnSlowMotionTimerUpdate;
                    m_SlowMotionTimer.m_OnDone = OnSlowMotionTimerEnd;
                    m_SlowMotionTimer.Start();
                }
                // The duration depends on the direction: by default, 0.15 s to slow down and 0.4 s
                // to return to normal speed.
                m_SlowMotionTimer.Start(m_InSlowMotion ? m_SlowDownTime : m_SpeedUpTime);

                // Update hint
                if (isEnabled)
                {
                    // The hint runs horizontally from the character to the free lane's x, keeping
                    // the character's y and z.
                    Vector3 end = transform.position;
                    end.x = freeLanePosition.x;
                    m_MoveHint.StartHint(transform.position, end);

                    // Play loop sound
                    AudioManager.Instance.PlayLoopingSFX(SLOW_MO_LOOPING_SFX_TAG, m_SlowMoLoopStartSFX, m_SlowMoLoopSFX, m_SlowMoLoopEndSFX, 1f, false);
                }
                else
                {
                    // Stop loop sound
                    AudioManager.Instance.StopLoopingSFX(SLOW_MO_LOOPING_SFX_TAG);
                }
            }
        }

        public void StopLoopingSFX()
        {
            if (AudioManager.IsInstanceNull == false)
            {
                AudioManager.Instance.StopLoopingSFX(SLOW_MO_LOOPING_SFX_TAG);
            }
        }

        private void Stun()
        {
            if (m_StunTimer == null)
            {
                m_StunTimer = new Timer(m_StunTime);
                m_StunTimer.m_OnDone = OnStunComplete;
                m_StunTimer.m_OnUpdate = OnStunUpdate;
            }

            // The stun timer is created once and then reused for each stun.
            if (m_StunTimer.IsStarted == false)
            {
                m_StunTimer.Start();
            }
        }

        private void OnStunUpdate()
        {
            // Flash sprite
            foreach (var sprite in m_Sprites)
            {
                // A curve value of 0 gives the full stun color and 1 gives white, so the curve's
                // shape over the timer's ratio sets the flash pattern.
                sprite.color = Color.Lerp(m_StunColor, Color.white, m_StunAnimationCurve.Evaluate(m_StunTimer.Ratio));
            }
        }

        private void OnStunComplete()
        {
            foreach (var sprite in m_Sprites)
            {
                // This resets every sprite to plain white, whatever color it had before the stun.
                sprite.color = Color.white;
            }
        }

        private void OnSlowMotionTimerUpdate()
        {
            if (m_InSlowMotion)
            {
                // With the default scale of 0.1 at ratio 0.5, the time scale is 1 + (0.1 − 1) ×
                // 0.5 = 0.55.
                m_Controller.GlobalTimeScale = Mathf.Lerp(1f, m_SlowMotionTimeScale, m_SlowMotionTimer.Ratio);
            }
            else
            {
                m_Controller.GlobalTimeScale = Mathf.Lerp(m_SlowMotionTimeScale, 1f, m_SlowMotionTimer.Ratio);
            }
        }

        private void OnSlowMotionTimerEnd()
        {
            if (m_InSlowMotion)
            {
                // On completion the exact end value is set, so the ramp's last update does not
                // decide the final scale.
                m_Controller.GlobalTimeScale = m_SlowMotionTimeScale;
            }
            else
            {
                m_Controller.GlobalTimeScale = 1f;
            }
        }

        private void LoadConfigValues()
        {
            // Each key is read with its default value as the fallback.
            m_SeekSpeed = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_SEEK_SPEED, DEFAULT_SEEK_SPEED);
            m_StunTime = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_STUN_TIME, DEFAULT_STUN_TIME);
            m_SlowMotionTimeScale = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_SLOW_MOTION_TIME_SCALE, DEFAULT_SLOW_MOTION_TIME_SCALE);
            m_SlowDownTime = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_SLOW_DOWN_TIME, DEFAULT_SLOW_DOWN_TIME);
            m_SpeedUpTime = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_SPEED_UP_TIME, DEFAULT_SPEED_UP_TIME);
        }
    }
}
