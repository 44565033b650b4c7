/*
 * Runs the dodge minigame: Initialize wires the context, obstacle controller and layout
 * controller, intro completion starts obstacle spawning and a looping ambience, touches go to the
 * context, and each frame the static GlobalTimeScale sets background scrolling and context
 * animation speed. When the obstacle controller reports all obstacles dodged, touches and
 * obstacles are switched off, the context plays its finish, and its callback moves the minigame to
 * the outro state. From then on the outro states drive the background through
 * UpdateBackgroundSpeed.
 */
using UnityEngine;

namespace RescueBots.ZalvimexPrimeDodge
{
    public class DodgeController : MinigameController
    {
        #region SFX TAGS
        /// <summary>
        /// Ambience is started and stopped under this same tag, which is how OnMinigameEnded finds
        /// the loop to stop.
        /// </summary>
        private const string AMB_SFX_TAG = "OPRobotAmb";
        #endregion
        #region Constants
        private const float BACKGROUND_SCROLL_SPEED = 3f;
        #endregion

        #region InspectorVariables
        [SerializeField] private ZalvimexPrimeDodgeContext m_ZalvimexPrimeDodgeContext;
        [SerializeField] private ObstacleController m_ObstacleController;
        [SerializeField] private LevelLayoutController m_LayoutController;
        [SerializeField] private TextureScrollingComponent m_ScrollingTexture;

        [Header("SFX")]
        [SerializeField] private string m_AmbSfxStart;
        [SerializeField] private string m_AmbSfxLoop;
        [SerializeField] private string m_AmbSfxEnd;
        #endregion

        #region MemberVariables
        private bool m_IsMinigameComplete;
        #endregion
        public ZalvimexPrimeDodgeContext ZalvimexPrimeContext
        {
            get { return m_ZalvimexPrimeDodgeContext; }
        }
        /// <summary>
        /// Static, so every instance shares it and it keeps its value until Initialize sets it back
        /// to 1.
        /// </summary>
        public static float GlobalTimeScale { get; set; }

        protected void Start()
        {
            // Initializes itself only when no FlowManager singleton exists; otherwise Start does
            // nothing.
            if (SingletonComponent<FlowManager>.IsInstanceNull)
            {
                Initialize();
            }
        }
        private void Update()
        {
            // Stops once the minigame is complete, so this loop no longer overwrites the speeds
            // that the outro states set through UpdateBackgroundSpeed.
            if (!m_IsMinigameComplete)
            {
                UpdateBackgroundSpeed(GlobalTimeScale);
                m_ZalvimexPrimeDodgeContext.UpdateAnimationSpeed(GlobalTimeScale);
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            m_ZalvimexPrimeDodgeContext.Initialize(Pause, Resume);
            m_ObstacleController.Initialize(OnAllObstaclesDodged);
            m_LayoutController.Initialize();

            m_LayoutController.OnSpeedControllerChange(BACKGROUND_SCROLL_SPEED);

            // Initialize timeScale
            GlobalTimeScale = 1.0f;
        }

        public override bool OnTouchBegan(TouchEvent evt)
        {
            m_ZalvimexPrimeDodgeContext.OnTouchBegan(evt);
            return true;
        }

        public override void OnTouchMoved(TouchEvent evt)
        {
            m_ZalvimexPrimeDodgeContext.OnTouchMoved(evt);
        }

        public override void OnTouchEnded(TouchEvent evt)
        {
            m_ZalvimexPrimeDodgeContext.OnTouchEnded(evt);
        }

        /// <summary>
        /// Scales both the texture scroll and the layout speed; for example a scale of 0.5 gives
        /// the layout 3 * 0.5 = 1.5.
        /// </summary>
        public void UpdateBackgroundSpeed(float speedScale)
        {
            m_ScrollingTexture.SpeedScale = speedScale;
            m_LayoutController.OnSpeedControllerChange(BACKGROUND_SCROLL_SPEED * speedScale);
        }

        public override void Pause()
        {
            base.Pause();
            m_ObstacleController.Pause();
        }
        public override void Resume()
        {
            base.Resume();
            m_ObstacleController.Resume();
        }
        public override void OnIntroCompleted()
        {
            base.OnIntroCompleted();

            m_ObstacleController.StartSpawning();

            // Start  Amb Sfx
            AudioManager.Instance.PlayLoopingSFX(AMB_SFX_TAG, m_AmbSfxStart, m_AmbSfxLoop, m_AmbSfxEnd);
        }

        public override void OnMinigameEnded()
        {
            base.OnMinigameEnded();

            //Stop Amb Sfx
            AudioManager.Instance.StopLoopingSFX(AMB_SFX_TAG);
        }

        private void OnAllObstaclesDodged()
        {
            DisableTouches();
            // Set before MinigameFinished so Update stops driving the background and animation
            // speed from here on.
            m_IsMinigameComplete = true;
            m_ObstacleController.enabled = false;
            m_ZalvimexPrimeDodgeContext.MinigameFinished(OnZalvimexPrimeContextDone);
        }
        private void OnZalvimexPrimeContextDone()
        {
            m_MinigameContext.SetCurrentState(eMinigameStateId.OUTRO_STATE);
        }
    }
}
