/*
 * Shows one bot in a pack: it loads the bot's model, tints the panels with a ramp texture for its
 * type, and runs the idle animation only while the pack is displayed. BotType must be set before
 * LoadBot, which uses it for the asset name, the colors and the offsets. LoadBot loads only while
 * no animation is assigned, so repeat calls just reach the base.
 */
using UnityEngine;
using System.Collections.Generic;
using TelraTia.UI;
using TelraTia.Extensions;

public class TransformersSidePackController : TransformersPackController
{
	private const string BOT_STATIC_ANIM = "Idle";

	[SerializeField] protected LandanoSprite m_BackPanel = null;
	
	protected Animation m_BotAnimation = null;

	protected GameEnums.eBotType m_BotType;
	public GameEnums.eBotType BotType
	{
		get { return m_BotType; }
		set {
			m_BotType = value;
			// The pack name is copied from the GameObject name, so both equal the enum value's
			// text.
			gameObject.name = m_BotType.ToString();
			PackName = gameObject.name;
		}
	}

	[SerializeField] protected List<sBotOffset> m_IPadBotPositions = new List<sBotOffset>();
	[SerializeField] protected List<sBotOffset> m_IPhoneBotPositions = new List<sBotOffset>();

	/// <summary>
	/// Overridden empty, so the base Start body never runs here.
	/// </summary>
	protected override void Start ()
	{
		
	}

	public override void SetPackAsCurrentDisplayedPack (bool current = true)
	{
		base.SetPackAsCurrentDisplayedPack (current);
		if(current)
		{
			// The bot animation is only driven once LoadBot has assigned m_BotAnimation.
			if(m_BotAnimation != null)
				m_BotAnimation[BOT_STATIC_ANIM].speed = 1;
			if(m_PulseAnimation != null)
			{
				m_PulseAnimation.Play();
			}
		}
		else
		{
			if(m_BotAnimation != null)
				m_BotAnimation[BOT_STATIC_ANIM].speed = 0;
			if(m_PulseAnimation != null)
			{
				m_PulseAnimation.Stop();
			}
		}
	}

	public override void LoadBot ()
	{
		if(m_BotAnimation == null)
		{
			SetPackSpecificColors();
			// The bot loads under the first Loader found in the children; with none, no animation
			// is assigned.
			ResourceAssetLoader.Loader bot = GetComponentInChildren<ResourceAssetLoader.Loader>();
			if(bot != null)
				m_BotAnimation = bot.LoadAndAssignAssetAsChildren(m_BotType.ToString().EnumToAssetName(), bot.transform, true, true, true).GetComponent<Animation>();

			if(m_BotAnimation != null)
			{
				OffsetBot();
				// Starting the idle clip and then zeroing its speed leaves the bot posed at its
				// start until the pack becomes current.
				m_BotAnimation.Play(BOT_STATIC_ANIM);
				m_BotAnimation[BOT_STATIC_ANIM].speed = 0;
			}
		}
		base.LoadBot ();
	}

	protected virtual void SetPackSpecificColors()
	{
		if(m_TitleBar != null)
		{
			m_TitleBar.GetComponent<Renderer>().material.shader = Shader.Find(COLOR_RAMP_SHADER);
			// Accessing .material gives each renderer its own material instance, with a ramp
			// texture named after the bot type.
			m_TitleBar.GetComponent<Renderer>().material.SetTexture("_RampTex", Resources.Load<Texture>(COLOR_RAMP_PATH+m_BotType.ToString().EnumToAssetName()) as Texture2D);
		}
		if(m_BackPanel != null)
		{
			m_BackPanel.GetComponent<Renderer>().material.shader = Shader.Find(COLOR_RAMP_SHADER);
			m_BackPanel.GetComponent<Renderer>().material.SetTexture("_RampTex", Resources.Load<Texture>(COLOR_RAMP_PATH+m_BotType.ToString().EnumToAssetName()) as Texture2D);
		}
	}

	[System.Serializable]
	public struct sBotOffset
	{
		public GameEnums.eBotType m_BotType;
		public Vector3 m_Offset;
		public Vector3 m_Scale;
	}

	protected virtual void OffsetBot()
	{
		if(m_BotAnimation != null)
		{
			// iPhone uses its own list and other devices the iPad list; the first matching entry
			// applies, and no match leaves the transform unchanged.
			if(GenericFunctions.IsIphone())
			{
				foreach(sBotOffset offset in m_IPhoneBotPositions)
				{
					if(offset.m_BotType == m_BotType)
					{
						m_BotAnimation.transform.localScale = offset.m_Scale;
						m_BotAnimation.transform.localPosition = offset.m_Offset;
						break;
					}
				}
			}
			else
			{
				foreach(sBotOffset offset in m_IPadBotPositions)
				{
					if(offset.m_BotType == m_BotType)
					{
						m_BotAnimation.transform.localScale = offset.m_Scale;
						m_BotAnimation.transform.localPosition = offset.m_Offset;
						break;
					}
				}
			}
		}
	}
}
