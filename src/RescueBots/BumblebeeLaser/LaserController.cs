using UnityEngine;

namespace RescueBots.BumblebeeLaser
{
    /// <summary>
    /// Manages the Bumblebee's laser shooting and the humans
    /// </summary>
    public class LaserController : MinigameController
    {
        /* CONSTANTS */

        private const string HUMAN_CHEER_ANIMATION = "HappyJump";   // the string name of the happy jumping anim for the rescued humans
        private const string HUMAN_HELP_ANIMATION = "HelpCycle";    // the string name of the help cycle anim for the humans awaiting rescue
        private const string AMB_SFX_TAG = "BBLaserAmb";            // the sfx ambience tag

        /* MEMBERS */

        [SerializeField]
        protected BumblebeeLaserContext m_BumblebeeContext;         // reference to the context containing the Bumblebee's arm controller and fsm
        [SerializeField]
        private HumansController m_HumanController;                 // the class controlling the humans/clickables in the scene
        [SerializeField]
        [Header("SFX")]
        private string m_AmbSfxStart;                               // the ambience sfx start sound
        [SerializeField]
        private string m_AmbSfxLoop;
        [SerializeField]
        private string m_AmbSfxEnd;
        private bool m_IntroComplete;                               // flag to redirect touches to miniget context or laser context

        public BumblebeeLaserContext LaserContext
        {
            get
            {
                return m_BumblebeeContext;
            }
        }

        public static float GlobalTimeScale
        {
            get;
            set;
        }

        /// <summary>
        /// Prewarms the touch manager and initializes the minigame if no touch manager exists yet
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            // Initialization runs here only when no TouchManager existed yet; otherwise Initialize
            // is expected to be called elsewhere.
            if (SingletonComponent<TouchManager>.IsInstanceNull)
            {
                SingletonComponent<TouchManager>.PrewarmInstance();
                Initialize();
            }
        }

        /// <summary>
        /// Initialize the laser minigame and the humans awaiting rescue
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            GlobalTimeScale = 1f;

            // Humans spawning
            HumanBuilder.eThemeKeys[] humanThemes = null;
            if (m_HumanController != null)
            {
                m_HumanController.Init(null);
                m_HumanController.SpawnOnAllAnchors(eHumanStateId.NEED_HELP_STATE);

                // One theme per spawned human, in the order of the Humans list; the array stays
                // null when there is no human controller.
                humanThemes = new HumanBuilder.eThemeKeys[m_HumanController.HumansCount];

                for (int i = 0; i < m_HumanController.HumansCount; i++)
                {
                    humanThemes[i] = m_HumanController.Humans[i].HumanBuilder.Theme;
                }
            }
            m_BumblebeeContext.Initialize(OnAllProjectilesDestroyed, humanThemes);
        }

        /// <summary>
        /// redirects touches to arm controller if the intro isn't complete
        /// </summary>
        public override bool OnTouchBegan(TouchEvent evt)
        {
            // converts the touch position to world space
            if (!m_IntroComplete && m_BumblebeeContext.ArmController.IsTouchInsideAngles(CameraManager.Instance.MainCamera.ScreenToWorldPoint(evt.position)))
            {
                m_MinigameContext.OnTouchBegan(evt);    
                m_BumblebeeContext.ArmController.UpdateAnimation(CameraManager.Instance.MainCamera.ScreenToWorldPoint(evt.position));
            }
            else
            {
                m_BumblebeeContext.OnTouchBegan(evt);
            }

            // Always claims the touch, whichever context handled it.
            return true;
        }

        public override void OnTouchMoved(TouchEvent evt)
        {
            if (PauseManager.Instance.IsPaused)
                return;

            m_BumblebeeContext.OnTouchMoved(evt);
        }

        public override void OnTouchEnded(TouchEvent evt)
        {
            if (PauseManager.Instance.IsPaused)
                return;

            m_BumblebeeContext.OnTouchEnded(evt);
        }

        public override void OnIntroCompleted()
        {
            base.OnIntroCompleted();

            m_IntroComplete = true;
            m_BumblebeeContext.IntroComplete();

            AudioManager.Instance.PlayLoopingSFX(AMB_SFX_TAG, m_AmbSfxStart, m_AmbSfxLoop, m_AmbSfxEnd, 1f, false);
        }

        /// <summary>
        /// Makes the humans play their cheering animation
        /// </summary>
        public void PlayHumanCheerAnimation()
        {
            if (m_HumanController != null)
            {
                for (int i = 0; i < m_HumanController.Humans.Count; i++)
                {
                    m_HumanController.Humans[i].OnSpawned(eHumanStateId.RESCUED_STATE);
                }
            }
        }

        public override void OnMinigameEnded()
        {
            base.OnMinigameEnded();

            AudioManager.Instance.StopLoopingSFX(AMB_SFX_TAG, false);
        }

        /// <summary>
        /// The callack fired when all projectiles are destroyed and sent off screen
        /// </summary>
        private void OnAllProjectilesDestroyed()
        {
            // Touches are disabled and claimed touches cleared first, so a finger still down
            // cannot aim after the outro starts.
            DisableTouches();
            m_TouchComponent.getTouchHandler().m_claimedTouches.Clear();
            m_BumblebeeContext.ProjectileController.enabled = false;
            PlayHumanCheerAnimation();
            m_MinigameContext.SetCurrentState(eMinigameStateId.OUTRO_STATE);
        }   
    }
}
