/*
 * Drives one nitro pickup that moves from a randomly picked start point toward a target and slows
 * game time while it crosses an x band. It reports either a tap on its button or reaching the
 * target. Initialize wires the callbacks and hides it, Spawn sets it moving, and each unpaused
 * Update runs three steps in order: slow-motion detection, the slow-motion timer, then movement.
 * It shares state through the controller's m_GlobalTimeScale. It ramps that value from 1 down to a
 * configured scale and back, and the same value scales its own movement, so the nitro crawls
 * during slow motion. One Timer serves both ramps, with its duration and callbacks swapped for
 * each phase.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace BumblebeeVehicle
{
    public class NitroCollectable : MonoBehaviour
    {

        //Button Press
        [Header("Moving")]
        [SerializeField]
        private UIButton m_Button;
        /// <summary>
        /// Spawn gives this target the nitro's current y, so travel toward it is purely horizontal.
        /// </summary>
        [SerializeField]
        private Transform m_TargetPosition;

        //Slowmo
        [Header("Slow Motion")]
        [SerializeField]
        private Transform m_SlowmoBeginPos;
        [SerializeField]
        private Transform m_SlowmoEndPos;

        //Visual
        [Header("Visual")]
        [SerializeField]
        private PlayableDirector m_NitroPressedTimeline;

        //Hint
        [Header("Hint")]
        [SerializeField]
        private TapHint m_TapHint;

        //SFX
        [Header("SFX")]
        [SerializeField] private AudioClip m_CollectedSFX;
        [SerializeField] private AudioClip m_SlowMoLoopStartSFX;
        [SerializeField] private AudioClip m_SlowMoLoopSFX;
        [SerializeField] private AudioClip m_SlowMoLoopEndSFX;

        private BumblebeeVehicleController m_GameController;

        //Moving
        [SerializeField]
        private System.Collections.Generic.List<Transform> m_StartPositions = new System.Collections.Generic.List<Transform>();
        /// <summary>
        /// Pool of start-position indexes not yet used. It is refilled only when empty, so every
        /// start point is used once before any repeats.
        /// </summary>
        private System.Collections.Generic.List<int> m_StartPositionIndexes = new System.Collections.Generic.List<int>();

        private System.Action m_OnCollected;
        private System.Action m_OnNitroLeftScreen;

        private bool m_IsSpawned = false;
        private bool m_IsCollected;

        //Slowmo
        private Timer m_SlowMotionTimer;
        /// <summary>
        /// Created lazily by whichever ramp runs first. Each Start call passes its own duration, so
        /// the constructor value does not matter afterwards.
        /// </summary>
        private float m_SlowDownTime;
        private float m_SpeedUpTime;
        private float m_SlowMotionTimeScale = DEFAULT_SLOWMO_TIME_SCALE;
        private bool m_IsInSlowMotion;
        /// <summary>
        /// Multiplier on the controller's MaxSpeed, giving the per-frame step of the nitro.
        /// </summary>
        private float m_SpeedFactor;
        /// <summary>
        /// Update pauses the timeline whenever the game is paused. This flag says whether to resume
        /// it each unpaused frame.
        /// </summary>
        private bool m_TimelineIsPlaying;

        public bool IsSpawned { get { return m_IsSpawned; } }

        private const string CONFIG_KEY_SPEED_FACTOR = "NitroMinigameNitroSpeedFactor";
        private const float DEFAULT_SPEED_FACTOR = 3.5f;

        //Slow Motion
        private const string CONFIG_KEY_SLOWMO_TIME_SCALE = "NitroMinigameSlowMotionTimeScale";
        private const float DEFAULT_SLOWMO_TIME_SCALE = 0.1f;

        /// <summary>
        /// Only x is configured. LoadConfigValues places both slow-motion markers at (x, 0, 0).
        /// </summary>
        private const string CONFIG_KEY_SLOWMO_BEGIN_X = "NitroMinigameSlowMotionBeginPos";
        private const string CONFIG_KEY_SLOWMO_END_X = "NitroMinigameSlowMotionEndXPos";
        private const float DEFAULT_SLOWMO_BEGIN_X = 100f;
        private const float DEFAULT_SLOWMO_END_X = -350f;

        private const string CONFIG_KEY_SLOW_DOWN_TIME = "NitroMinigameSlowDownTime";
        private const string CONFIG_KEY_SPEED_UP_TIME = "NitroMinigameSpeedUpTime";
        private const float DEFAULT_SLOW_DOWN_TIME = 0.15f;
        private const float DEFAULT_SPEED_UP_TIME = 0.4f;

        private const string SLOW_MO_LOOPING_SFX_TAG = "NITRO_SLOW_MO_LOOPING_SFX";

        private void Update()
        {
            if (!PauseManager.Instance.IsPaused)
            {
                DetectSlowMotion();

                if (m_SlowMotionTimer != null)
                {
                    m_SlowMotionTimer.Update();
                }

                Move();

                if(m_TimelineIsPlaying)
                {
                    // Called every unpaused frame while the collect timeline plays, to undo any
                    // Pause from a paused frame.
                    m_NitroPressedTimeline.Resume(); 
                }
            }
            else
            {
                m_NitroPressedTimeline.Pause();
            }
        }

        private void OnDestroy()
        {
            StopLoopingSFX();
        }

        public void Initialize(System.Action onCollected, System.Action onNitroLeftScreen)
        {
            // The minigame controller instance must already exist, because Move and the
            // slow-motion code read and write it.
            m_GameController = BumblebeeVehicleController.CastedInstance;

            m_OnCollected = onCollected;
            m_Button.ButtonFiredResponse += OnCollected;

            m_OnNitroLeftScreen = onNitroLeftScreen;

            // Hide runs before the config load, so the first start position is picked and the
            // flags are cleared as soon as the nitro is wired.
            Hide();
            LoadConfigValues();
        }

        public void Spawn()
        {
            //Set tap collision at bumblebee
            Vector3 newPos = m_TargetPosition.position;
            // For example, a target at (-800, 0) and a nitro at y = 3 moves the target to (-800,
            // 3).
            newPos.y = transform.position.y;
            m_TargetPosition.position = newPos;

            m_IsSpawned = true;
        }

        public void StopLoopingSFX()
        {
            if (!AudioManager.IsInstanceNull)
            {
                AudioManager.Instance.StopLoopingSFX(SLOW_MO_LOOPING_SFX_TAG);
            }
        }

        private void Move()
        {
            if (m_IsSpawned)
            {
                // The step is per frame, with no delta time. For example, MaxSpeed 2 × factor 3.5
                // × time scale 0.1 moves the nitro 0.7 units a frame during slow motion, and 7
                // units at scale 1.
                transform.position = Vector3.MoveTowards(transform.position, m_TargetPosition.position, m_GameController.MaxSpeed * m_SpeedFactor * m_GameController.GlobalTimeScale);

                // Only x is compared. Arrival at the target's x counts as leaving the screen,
                // which triggers Hide and a new start position.
                if (Mathf.Approximately(transform.position.x, m_TargetPosition.position.x))
                {
                    OnNitroLeftScreen();
                }
            }
        }

        private void DetectSlowMotion()
        {
            if (!m_IsCollected)
            {
                if (!m_IsInSlowMotion)
                {
                    // The band is open on both ends: with the defaults, x must lie strictly
                    // between -350 and 100. The nitro travels toward lower x, so it enters at the
                    // begin marker. The m_IsInSlowMotion flag makes entry fire once per pass.
                    if (transform.position.x < m_SlowmoBeginPos.position.x && transform.position.x > m_SlowmoEndPos.position.x)
                    {
                        m_IsInSlowMotion = true;
                        StartSlowMotion();
                    }
                }
                //Ends slowmo
                else if (!m_SlowMotionTimer.IsStarted)
                {
                    // This branch is reached only while the slow-motion timer does not report
                    // started, so a slow-down ramp in progress is never cut short. The exit
                    // happens once the nitro is past the end marker.
                    if (transform.position.x < m_SlowmoEndPos.position.x)
                    {
                        // Cleared before EndSlowMotion, so any further SlowDown callbacks stop
                        // writing the time scale.
                        m_IsInSlowMotion = false;
                        EndSlowMotion();
                    }
                }
            }
        }

        private void StartSlowMotion()
        {
            if(m_SlowMotionTimer == null)
            {
                m_SlowMotionTimer = new Timer(m_SlowDownTime);
            }

            // The callbacks are reassigned on every start because EndSlowMotion points the same
            // timer at the speed-up handlers.
            m_SlowMotionTimer.m_OnDone = OnSlowMotionStarted;
            m_SlowMotionTimer.m_OnUpdate = SlowDown;
            m_SlowMotionTimer.Start(m_SlowDownTime);

            AudioManager.Instance.PlayLoopingSFX(SLOW_MO_LOOPING_SFX_TAG, m_SlowMoLoopStartSFX, m_SlowMoLoopSFX, m_SlowMoLoopEndSFX);
        }

        private void OnSlowMotionStarted()
        {
            //Collided while slowmo
            if (m_IsCollected)
            {
                // The nitro was collected while time was still ramping down, so time ramps back up
                // instead of holding slow motion.
                m_IsInSlowMotion = false;
                EndSlowMotion();
            }
            else if (m_IsInSlowMotion)
            {
                // Holds the reduced scale until the nitro passes the end marker, and shows the tap
                // hint during the hold.
                m_GameController.m_GlobalTimeScale = m_SlowMotionTimeScale;
                m_TapHint.StartHint();
            }
        }

        private void EndSlowMotion()
        {
            if (m_SlowMotionTimer == null)
            {
                m_SlowMotionTimer = new Timer(m_SpeedUpTime);
            }
            m_SlowMotionTimer.m_OnDone = OnSlowMotionEnd;
            m_SlowMotionTimer.m_OnUpdate = SpeedUp;
            m_SlowMotionTimer.Start(m_SpeedUpTime);

            m_TapHint.EndHint();

            AudioManager.Instance.StopLoopingSFX(SLOW_MO_LOOPING_SFX_TAG);
        }

        private void OnSlowMotionEnd()
        {
            m_IsInSlowMotion = false;
            // Snaps to exactly 1, since a lerp may stop just short of its end value.
            m_GameController.m_GlobalTimeScale = 1f;
        }

        private void SlowDown()
        {
            if (m_IsInSlowMotion)
            {
                // Lerps from 1 toward the slow scale by timer progress. For example, a scale of
                // 0.1 at ratio 0.5 gives 0.55.
                m_GameController.m_GlobalTimeScale = Mathf.Lerp(1f, m_SlowMotionTimeScale, m_SlowMotionTimer.Ratio);
            }
        }

        private void SpeedUp()
        {
            // The mirror of SlowDown. With a scale of 0.1, ratio 0 gives 0.1 and ratio 1 gives 1.
            m_GameController.m_GlobalTimeScale = Mathf.Lerp(m_SlowMotionTimeScale, 1f, m_SlowMotionTimer.Ratio);
        }

        private void OnCollected()
        {
            // Guards against repeated button fires, so a single pass counts one collection.
            if (!m_IsCollected)
            {
                AudioManager.Instance.PlaySFX(m_CollectedSFX);

                m_IsCollected = true;
                if (m_OnCollected != null)
                {
                    m_OnCollected();
                }

                HideAnimation();

                // A scale below 1 means slow motion is active or ramping. The timer is stopped and
                // normal time is restored at once instead of easing back.
                if(m_GameController.m_GlobalTimeScale < 1f)
                {
                    m_SlowMotionTimer.Stop();
                    OnSlowMotionEnd();
                }

                m_TapHint.EndHint();

                //Stop looping sfx if not determined by distance
                AudioManager.Instance.StopLoopingSFX(SLOW_MO_LOOPING_SFX_TAG);
            }
        }

        /// <summary>
        /// The callback runs before Hide, so the listener sees the nitro still in its spawned
        /// state.
        /// </summary>
        private void OnNitroLeftScreen()
        {
            if (m_OnNitroLeftScreen != null)
            {
                m_OnNitroLeftScreen();
            }

            Hide();
        }

        private void HideAnimation()
        {
            // Rewinds to the first frame and evaluates it before playing, so the animation always
            // starts from the beginning.
            m_NitroPressedTimeline.initialTime = 0;
            m_NitroPressedTimeline.Evaluate();
            m_NitroPressedTimeline.Play();

            m_TimelineIsPlaying = true;
        }

        /// <summary>
        /// Resets the nitro to its unspawned state at a fresh start position. The timeline is
        /// stopped and evaluated at time 0, so its first frame shows again.
        /// </summary>
        private void Hide()
        {
            m_IsCollected = false;
            m_IsSpawned = false;

            RandomizeStartPosition();

            m_IsInSlowMotion = false;

            m_TimelineIsPlaying = false;

            m_NitroPressedTimeline.Stop();
            m_NitroPressedTimeline.initialTime = 0;
            m_NitroPressedTimeline.Evaluate();
        }

        private void RandomizeStartPosition()
        {
            // m_StartPositions needs at least one entry, since the lookup below has nothing to
            // read otherwise.
            if (m_StartPositionIndexes.Count == 0)
            {
                for(int i = 0; i < m_StartPositions.Count; i++)
                {
                    m_StartPositionIndexes.Add(i);
                }
            }

            // The int overload of Random.Range excludes its max, so the result is always a valid
            // pool index.
            int randomIndex = Random.Range(0, m_StartPositionIndexes.Count);
            Vector3 newStartPos = m_StartPositions[m_StartPositionIndexes[randomIndex]].position;
            m_StartPositionIndexes.RemoveAt(randomIndex);

            transform.position = newStartPos;
        }

        private void LoadConfigValues()
        {
            m_SpeedFactor = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_SPEED_FACTOR, DEFAULT_SPEED_FACTOR);

            // Any y and z set on the markers in the scene are replaced with zero.
            m_SlowmoBeginPos.position = Vector3.right * ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_SLOWMO_BEGIN_X, DEFAULT_SLOWMO_BEGIN_X);
            m_SlowmoEndPos.position = Vector3.right * ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_SLOWMO_END_X, DEFAULT_SLOWMO_END_X);
            m_SlowMotionTimeScale = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_SLOWMO_TIME_SCALE, DEFAULT_SLOWMO_TIME_SCALE);
            m_SlowDownTime = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_SLOW_DOWN_TIME, DEFAULT_SLOW_DOWN_TIME);
            m_SpeedUpTime = ConfigurationManager.Instance.GetFloatValue(CONFIG_KEY_SPEED_UP_TIME, DEFAULT_SPEED_UP_TIME);
        }
    }
}
