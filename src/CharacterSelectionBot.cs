/*
 * Loads a bot prefab under this object and plays its Start animation followed by a looping Idle,
 * using either a legacy Animation or a LandanoAnimator, whichever the prefab has. RollOut plays
 * the roll-out clip and starts a timer set to the clip's length. Update ticks that timer, and when
 * it finishes, m_OnRollOutAnimationDone is invoked. Load has to run before RollOut or
 * RemoveAnimation, since both rely on the animation component that Load finds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TelraTia.LandanoAnimations;
using TelraTia.Extensions;

/// <summary>
/// Handles loading and playing animations of bots in the character selection scene.
/// </summary>
public class CharacterSelectionBot : MonoBehaviour
{
	public delegate void OnRollOutAnimationDone();
	/// <summary>
	/// Invoked when the roll-out timer finishes; if it is null, OnRollOutAnimationCompleted does
	/// nothing.
	/// </summary>
	public OnRollOutAnimationDone m_OnRollOutAnimationDone;

	#region Public properties

	[SerializeField]
	protected GameEnums.eBotType m_BotType = GameEnums.eBotType.HEATWAVE;
	public GameEnums.eBotType BotType
	{
		get { return m_BotType; }
	}

	/// <summary>
	/// Chooses which y-offset table Load applies to the bot it has just loaded.
	/// </summary>
	[SerializeField]
	private bool m_Is4BotMission;

	#endregion

	#region Protected properties

	protected const string IDLE_ANIMATION_NAME = "Idle";
	protected const string START_ANIMATION_NAME = "Start";
	protected const string ROLL_OUT_ANIMATION_NAME = "Play";

	protected Animation m_BotAnimation;
	protected LandanoAnimator m_BotLandanoAnimator;
	/// <summary>
	/// One timer is reused for every roll-out; RollOut sets its duration from the clip length each
	/// time.
	/// </summary>
	protected Timer m_RollOutTimer = new Timer(0, false);

	/// <summary>
	/// Example: a BUMBLEBEE loaded outside a four-bot mission is moved 300 units down in world y,
	/// and 225 down inside one. Bots missing from the table keep their loaded position.
	/// </summary>
	protected static readonly Dictionary<GameEnums.eBotType, float> DISASTER_DASH_BOTS_Y_OFFSETS =
		new Dictionary<GameEnums.eBotType, float>()
		{
			{ GameEnums.eBotType.BUMBLEBEE, -300.0f },
			{ GameEnums.eBotType.ZALVIMEX_PRIME, -300.0f },
		};

	protected static readonly Dictionary<GameEnums.eBotType, float> FOUR_BOT_DISASTER_DASH_BOTS_Y_OFFSETS =
		new Dictionary<GameEnums.eBotType, float>()
		{
			{ GameEnums.eBotType.BUMBLEBEE, -225.0f },
			{ GameEnums.eBotType.ZALVIMEX_PRIME, -225.0f },
		};

	protected const float ZALVIMEX_PRIME_SCALE_UP_FACTOR = 1.2f;

	#endregion

	protected virtual void Update()
	{
		// The roll-out timer advances only here, so its completion callback fires only while this
		// component is updating.
		m_RollOutTimer.Update();
	}

	/// <summary>
	/// Begins the bot animation for rolling out of the cockpit to the mission select screen.
	/// </summary>
	public virtual void RollOut()
	{
		if (m_BotAnimation != null)
		{
			m_BotAnimation.Play(ROLL_OUT_ANIMATION_NAME);
			m_RollOutTimer.IsHandlingPauseManager = true;
			m_RollOutTimer.m_OnDone = OnRollOutAnimationCompleted;
			// Because the timer's duration matches the clip, the completion callback fires as the
			// roll-out clip ends.
			m_RollOutTimer.Start(m_BotAnimation[ROLL_OUT_ANIMATION_NAME].length);
		}
		else if (m_BotLandanoAnimator != null)
		{
			Hashtable parameters = new Hashtable();
			parameters.Add(LandanoAnimator.eAnimationParameters.WRAP_MODE, WrapMode.PingPong);
			m_BotLandanoAnimator.Play(ROLL_OUT_ANIMATION_NAME, null);
			m_RollOutTimer.IsHandlingPauseManager = true;
			m_RollOutTimer.m_OnDone = OnRollOutAnimationCompleted;
			// Same timing as the legacy branch, using the clip length reported by the
			// LandanoAnimator.
			m_RollOutTimer.Start(m_BotLandanoAnimator.GetAnimationClipLength(ROLL_OUT_ANIMATION_NAME));
		}
	}

	/// <summary>
	/// Loads and displays the prefab of the passed bot type.
	/// </summary>
	/// <param name="botType">Bot type.</param>
	public virtual void Load(GameEnums.eBotType botType)
	{
		// The loaded prefab is parented to this transform, and the animation component is searched
		// for on the returned container.
		GameObject botContainer = GetComponent<ResourceAssetLoader.Loader>().
			LoadAndAssignAssetAsChildren(botType.ToString().EnumToAssetName(), transform, true, true, true);

		// A legacy Animation takes precedence, and LandanoAnimator is only looked up when there is
		// none.
		m_BotAnimation = botContainer.GetComponent<Animation>();

		// For "Disaster Dash" missions, bot positions need to be offset
		// to accommodate larger-form transformations.
		if (m_Is4BotMission)
		{
			if (FOUR_BOT_DISASTER_DASH_BOTS_Y_OFFSETS.ContainsKey(botType))
			{
				Vector3 yOffsetPosition = botContainer.transform.position;
				yOffsetPosition.y += FOUR_BOT_DISASTER_DASH_BOTS_Y_OFFSETS[botType];
				botContainer.transform.position = yOffsetPosition;
			}
		}
		else
		{
			if (DISASTER_DASH_BOTS_Y_OFFSETS.ContainsKey(botType))
			{
				Vector3 yOffsetPosition = botContainer.transform.position;
				yOffsetPosition.y += DISASTER_DASH_BOTS_Y_OFFSETS[botType];
				botContainer.transform.position = yOffsetPosition;
			}
		}

        //Scale Up Code

        if (botType == GameEnums.eBotType.ZALVIMEX_PRIME)
        {
            // Replaces the prefab's local scale with 1.2 on each axis.
            botContainer.transform.localScale = Vector3.one * ZALVIMEX_PRIME_SCALE_UP_FACTOR;
        }

		if (m_BotAnimation == null)
		{
			m_BotLandanoAnimator = botContainer.GetComponent<LandanoAnimator>();
		}

		if (m_BotAnimation != null)
		{
			m_BotAnimation.Play(START_ANIMATION_NAME);
			// Idle is queued, so it starts once Start has finished.
			m_BotAnimation.PlayQueued(IDLE_ANIMATION_NAME);
		}
		else if (m_BotLandanoAnimator != null)
		{
			Hashtable parameters = new Hashtable();
			parameters.Add(LandanoAnimator.eAnimationParameters.WRAP_MODE, WrapMode.Once);
			m_BotLandanoAnimator.Play(START_ANIMATION_NAME, parameters);

			parameters = new Hashtable();
			parameters.Add(LandanoAnimator.eAnimationParameters.WRAP_MODE, WrapMode.Loop);
			// QUEUE holds Idle until Start ends; from then on it loops.
			parameters.Add(LandanoAnimator.eAnimationParameters.QUEUE, true);
			m_BotLandanoAnimator.Play(IDLE_ANIMATION_NAME, parameters);
		}

		// Stored after loading, so BotType reports the bot that was loaded most recently.
		m_BotType = botType;
	}

	/// <summary>
	/// Ensures the loaded prefab for this bot is destroyed.
	/// </summary>
	public virtual void RemoveAnimation()
	{
		if (m_BotAnimation != null)
		{
			// Destroys the GameObject that holds the animation component, which removes the bot's
			// loaded container.
			Destroy(m_BotAnimation.gameObject);
		}
		else if (m_BotLandanoAnimator != null)
		{
			Destroy(m_BotLandanoAnimator.gameObject);
		}
	}

	#region Eventhandling

	protected virtual void OnRollOutAnimationCompleted()
	{
		if (m_OnRollOutAnimationDone != null)
		{
			m_OnRollOutAnimationDone();
		}
	}

	#endregion
}
