/*
 * Plays a payoff sequence in which three parallax layers slide between anchor pairs on their own
 * timers. At the same time a loaded bot, frozen on an early frame of its payoff animation, is
 * revealed and then animated, and a jingle hands over to looping music.
 * BackgroundParallaxController owns three ParallaxableObject instances, starts them one frame
 * after PlayBGParallax and ticks them from its own Update. It counts four completions, the three
 * layers plus the bot animation, before firing the caller's callback once. Init must run before
 * PlayBGParallax so the bot, its panel and its renderers exist; FadeBG later fades layers and bot
 * to transparent and deactivates the layers.
 */
using TelraTia.LandanoAnimations;
using TelraTia.Extensions;

using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Parallax
{
    /// <summary>
    /// One parallax layer that moves m_ParralaxedObject in a straight line between two anchors over
    /// m_ParallaxTime seconds, driven by a Timer that advances only when the owner calls Update.
    /// </summary>
    [System.Serializable]
    public class ParallaxableObject
    {
        [SerializeField] protected GameObject           m_ParralaxedObject;
        [SerializeField] protected Transform            m_SourceAnchor;
        [SerializeField] protected Transform            m_DestinationAnchor;
        [SerializeField] protected float                m_ParallaxTime;

        /// <summary>
        /// Created anew by each Start and null until then, so Update must not be called before
        /// Start.
        /// </summary>
        protected Timer                                 m_ParallaxTimer;

        ~ParallaxableObject()
        {
            if (m_ParallaxTimer != null)
            {
                m_ParallaxTimer.Stop();
                m_ParallaxTimer.m_OnUpdate = null;
                m_ParallaxTimer.m_OnDone = null;
                m_ParallaxTimer = null;
            }
        }

        /// <summary>
        /// Held only until the first OnTimerDone, which clears it, so the callback runs at most
        /// once per Start.
        /// </summary>
        protected System.Action OnDestinationReached { get; set; }

        public void SetGameObject(GameObject gameObject)
        {
            m_ParralaxedObject = gameObject;
        }

        public void Start(System.Action onDestinationReached = null)
        {
            OnDestinationReached = onDestinationReached;

            m_ParallaxTimer = new Timer(m_ParallaxTime);
            m_ParallaxTimer.m_OnDone = OnTimerDone;
            m_ParallaxTimer.m_OnUpdate = OnTimerUpdate;
            m_ParallaxTimer.Start();
        }

        /// <summary>
        /// Writes ratio into the alpha of the material colour and leaves RGB untouched, so 1 is
        /// opaque and 0 fully transparent; an object without a Renderer is left alone. Reading
        /// renderer.material gives this renderer its own material instance, so other objects
        /// sharing the asset do not fade.
        /// </summary>
        public void SetAlpha(float ratio)
        {
            var renderer = m_ParralaxedObject.GetComponent<Renderer>();
            if (renderer != null && renderer.material != null)
            {
                var color = renderer.material.color;
                color.a = ratio;
                renderer.material.color = color;
            }
        }
        

        /// <summary>
        /// The timer moves only through this call; the owning controller makes it once per unpaused
        /// frame after StartEvent.
        /// </summary>
        public void Update()
        {
            m_ParallaxTimer.Update();
        }

        protected void OnTimerUpdate()
        {
            // Position is a linear blend of the anchors' current world positions by the timer's
            // Ratio, e.g. Ratio 0.25 puts the object a quarter of the way from source to
            // destination, and anchors that move during the run are followed.
            m_ParralaxedObject.transform.position = Vector3.Lerp(m_SourceAnchor.position, m_DestinationAnchor.position, m_ParallaxTimer.Ratio);
        }

        protected void OnTimerDone()
        {
            if(OnDestinationReached != null)
            {
                OnDestinationReached();
                OnDestinationReached = null;
            }
        }

		/// <summary>
		/// Hides the layer once the fade has finished; a missing object is skipped.
		/// </summary>
		public void Deactivate() {
			if (m_ParralaxedObject != null) {
				m_ParralaxedObject.SetActive (false);
			}
		}
    }
}
/// <summary>
/// Drives the layers and the bot on this object; its public entry points are called in the order
/// Init, PlayBGParallax, then optionally FadeBG.
/// </summary>
public class BackgroundParallaxController : MonoBehaviour
{
    /// <summary>
    /// Seconds between the layers starting and the bot panel being shown.
    /// </summary>
    private const float                             SHOW_BOT_DELAY = 0.5F;
	private const float								DEFAULT_DELAY = 3f;

	/// <summary>
	/// World-space Y amounts added to the loaded bot's position for these bot types, e.g. a
	/// BUMBLEBEE spawned at y 100 ends at y -420; other types keep their position.
	/// </summary>
	protected static readonly Dictionary<GameEnums.eBotType, float>		DISASTER_DASH_BOTS_Y_OFFSETS = new Dictionary<GameEnums.eBotType, float>{
		{ GameEnums.eBotType.BUMBLEBEE, -520 },
		{ GameEnums.eBotType.ZALVIMEX_PRIME, -555 }
	};

	/// <summary>
	/// Used both as the legacy Animation clip name and as the Animator state name, so either kind
	/// of bot asset must expose it.
	/// </summary>
	private const string											PAYOFF_ANIMATION_NAME = "Play";
	protected const float											ZALVIMEX_PRIME_SCALE_UP_FACTOR = 1.2f;

	[Space(5f)]
	[SerializeField] protected Transform							m_BotAnchor;

	[Space(5f)]
    [SerializeField] protected Parallax.ParallaxableObject          m_Background;
    [SerializeField] protected Parallax.ParallaxableObject          m_Forground1;
    [SerializeField] protected Parallax.ParallaxableObject          m_Forground2;

    [SerializeField] protected AudioClip                            m_JinglePayoff;
    [SerializeField] protected AudioClip                            m_MusicPayoff;
    [SerializeField] protected AudioClip                            m_NormalHazardMapMusic;

    protected UIPanel                                               m_BotPanel;
	protected Animation												m_BotAnimation;
    protected LandanoAnimator                                         m_BotLandanoAnimator;
    protected Animator												m_InternalAnimator;

    /// <summary>
    /// Set by StartEvent only after all three layers have timers, so Update never ticks a null
    /// timer.
    /// </summary>
    protected bool                                                  m_IsStarted;

	protected Renderer[]											m_BotRenderers;

	/// <summary>
	/// Completions still outstanding before m_OnParallaxAnimationCompleted may fire; StartEvent
	/// sets it to four.
	/// </summary>
	private int														m_Counter = 0;

    private System.Action m_OnParallaxAnimationCompleted;

    protected void Update()
    {
        // While paused no layer timer advances, so both the slide and its completion callbacks are
        // held back.
        if(PauseManager.Instance.IsPaused)
            return;

        if (m_IsStarted)
        {
            m_Background.Update();
            m_Forground1.Update();
            m_Forground2.Update();
        }
    }

    protected virtual void OnDestroy()
    {
        // Stops running iTween tweens, including a fade started by FadeBG whose callbacks are sent
        // to this object.
        iTween.Stop();
    }

    public virtual void Init(ResourceAssetLoader.Loader loader, GameEnums.eBotType botType)
    {
        // Loads the asset named after the bot type under m_BotAnchor; if this returns null, all
        // bot setup is skipped and the bot fields stay null.
        var botObject = loader.LoadAndAssignAssetAsChildren(botType.ToString().EnumToAssetName(), m_BotAnchor, true, false, true);
        if(botObject != null) {
            if(DISASTER_DASH_BOTS_Y_OFFSETS.ContainsKey(botType)) {
                var position = botObject.transform.position;
                position.y += DISASTER_DASH_BOTS_Y_OFFSETS[botType];
                botObject.transform.position = position;
            }
            if (botType == GameEnums.eBotType.ZALVIMEX_PRIME) {
                botObject.transform.localScale = new Vector3 (ZALVIMEX_PRIME_SCALE_UP_FACTOR, ZALVIMEX_PRIME_SCALE_UP_FACTOR, ZALVIMEX_PRIME_SCALE_UP_FACTOR);
            }
            // The panel is looked up under this controller rather than the bot; its
            // PanelAnimationComplete event drives OnBotShown after ShowBot.
            m_BotPanel = GetComponentInChildren<UIPanel>();
            if (m_BotPanel != null) {
                m_BotPanel.PanelAnimationComplete += OnBotShown;
            }
            // Legacy Animation path: the payoff clip is placed at 0.25 s with speed 0 and played,
            // so the bot holds a still pose until OnBotShown restores speed 1.
            m_BotAnimation = botObject.GetComponentInChildren<Animation>();
            if (m_BotAnimation != null) {
                m_BotAnimation[PAYOFF_ANIMATION_NAME].time = 0.25f;
                m_BotAnimation[PAYOFF_ANIMATION_NAME].speed = 0;
                m_BotAnimation.Play(PAYOFF_ANIMATION_NAME);
                // Mesh renderers are kept so that OnBackgroundFading can fade the bot along with
                // the layers.
                m_BotRenderers = m_BotAnimation.GetComponentsInChildren<MeshRenderer>();
            }
            else {
                m_BotLandanoAnimator = botObject.GetComponentInChildren<LandanoAnimator>();
                if (m_BotLandanoAnimator != null) {
                    // Animator path: starts the payoff state at 1% of its normalized time with
                    // speed 0, again holding the pose until OnBotShown.
                    m_InternalAnimator = m_BotLandanoAnimator.GetComponent<Animator>();
                    m_InternalAnimator.Play(PAYOFF_ANIMATION_NAME, 0, 0.01f);
                    m_InternalAnimator.speed = 0;
                    m_BotRenderers = m_BotLandanoAnimator.GetComponentsInChildren<MeshRenderer>();
                }
            }
        }
    }

    public virtual void PlayBGParallax(System.Action onParallaxAnimationCompleted = null)
    {
        m_OnParallaxAnimationCompleted = onParallaxAnimationCompleted;

        // The layers start at the end of the current frame, while the jingle starts immediately.
        StartCoroutine(WaitForFrameToStart());
        AudioManager.Instance.StopMusic ();
		AudioManager.Instance.PlayJingleWithCallback (m_JinglePayoff, PlayMusicAfterJingle);
    }

	public virtual void PlayMusicAfterJingle() {
		// After the jingle, loops the payoff music when the current mission is completed and the
		// normal hazard map music otherwise.
		if (MissionManager.Instance.CurrentMission.IsCompleted) {
            AudioManager.Instance.SetMusicAsLooping (true);
			AudioManager.Instance.PlayMusic(m_MusicPayoff);
		} else {
            AudioManager.Instance.SetMusicAsLooping (true);
			AudioManager.Instance.PlayMusic(m_NormalHazardMapMusic);
		}
	}

    /// <summary>
    /// Tweens a value from 1 to 0 with iTween, with no duration argument. The callbacks are found
    /// by method name on this object, so OnBackgroundFading and OnBackgroundFaded must keep their
    /// names. The bot animation is stopped as the fade begins.
    /// </summary>
    public void FadeBG()
    {
        Hashtable args = new Hashtable();
        args.Add("from", 1f);
        args.Add("to", 0f);
        args.Add("onupdate", "OnBackgroundFading");
        args.Add("onupdatetarget", gameObject);
        args.Add("oncomplete", "OnBackgroundFaded");
        args.Add("oncompletetarget", gameObject);
        iTween.ValueTo(gameObject, args);
        if (m_BotAnimation != null) {
            m_BotAnimation.Stop();
        }
        else if (m_BotLandanoAnimator != null) {
            m_BotLandanoAnimator.Stop(null);
        }
    }

    /// <summary>
    /// Receives each tweened value from FadeBG and applies it as alpha to all three layers and to
    /// every bot mesh renderer; a null renderer or material is skipped.
    /// </summary>
    protected virtual void OnBackgroundFading(float ratio)
    {
        if (m_Background != null)      m_Background.SetAlpha(ratio);
        if (m_Forground1 != null)      m_Forground1.SetAlpha(ratio);
        if (m_Forground2 != null)      m_Forground2.SetAlpha(ratio);
		if (m_BotRenderers == null) {
			return;
		}
		foreach (var renderer in m_BotRenderers) {
			if (renderer != null && renderer.material != null)
			{
				var color = renderer.material.color;
				color.a = ratio;
				renderer.material.color = color;
			}
		}
    }

    protected virtual void OnBackgroundFaded()
    {
		// Only the layers are deactivated; the bot objects stay active.
		if (m_Background != null) m_Background.Deactivate();
		if (m_Forground1 != null) m_Forground1.Deactivate();
		if (m_Forground2 != null) m_Forground2.Deactivate();
    }

    protected IEnumerator WaitForFrameToStart()
    {
        yield return new WaitForEndOfFrame();

        StartEvent();
    }

    protected virtual void StartEvent()
    {
        m_Background.Start(OnParallaxCompleted);
        m_Forground1.Start(OnParallaxCompleted);
        m_Forground2.Start(OnParallaxCompleted);
        m_IsStarted = true;

		// Four completions are awaited: one per layer from its timer and one from OnBotShown after
		// the bot's payoff animation. Example: the layers finish and the count goes 3, 2, 1, then
		// the bot delay ends, the count reaches 0 and the caller is notified.
		m_Counter = 4;

		// The bot is revealed SHOW_BOT_DELAY seconds after the layers start.
		StartCoroutine (DelayCall (SHOW_BOT_DELAY, ShowBot));
    }

	private void OnParallaxCompleted() {
		// The callback fires only when the count reaches exactly zero and is then cleared, so
		// further decrements below zero invoke nothing.
		if (--m_Counter == 0 && m_OnParallaxAnimationCompleted != null) {
            m_OnParallaxAnimationCompleted();
            m_OnParallaxAnimationCompleted = null;
        }
	}

	private void ShowBot() {
		// Without a panel the bot counts as shown at once, so the fourth completion is still
		// scheduled.
		if (m_BotPanel != null) {
			m_BotPanel.Show (true, true, false);
		} else {
			OnBotShown (false);
		}
	}

    private void OnBotShown(bool hidden) {
		// Only a show event (hidden false) schedules the bot's completion; a hide event from the
		// same panel is ignored.
		if (!hidden) {
			// DEFAULT_DELAY is used when the bot has neither an Animation nor a LandanoAnimator.
			float time = DEFAULT_DELAY;
			if (m_BotAnimation != null) {
				m_BotAnimation [PAYOFF_ANIMATION_NAME].speed = 1.0f;
				m_BotAnimation.Play (PAYOFF_ANIMATION_NAME);
				// Completion waits for the clip's full length, e.g. a 2.4 s clip reports
				// completion 2.4 s after the reveal.
				time = m_BotAnimation [PAYOFF_ANIMATION_NAME].length;
			} else if (m_BotLandanoAnimator) {
				m_InternalAnimator.speed = 1.0f;
				time = m_BotLandanoAnimator.GetAnimationClipLength (PAYOFF_ANIMATION_NAME); 
			}
			StartCoroutine (DelayCall (time, OnParallaxCompleted));
		}
	}

	private IEnumerator DelayCall(float time, System.Action callback) {
		// A null callback ends the coroutine at once without waiting.
		if (callback != null) {
			yield return new WaitForSeconds (time);
			callback ();
		}
	}
}
