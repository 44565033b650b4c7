/*
 * Places a selectable bot on a light spot and records whether the spot is empty. AddBot loads the
 * bot through CharacterSelectionBot and hides the spot's light; RemoveBot destroys the loaded bot
 * and shows the light again.
 */
using UnityEngine;

/// <summary>
/// Handles display of characters on the light spots of the character selection scene.
/// </summary>
public class CharacterLightSpotButton : UIButton
{
	#region Protected properties

	protected const string BOT_SPRITE_NAME_SUFFIX = "Body";

	[SerializeField]
	protected CharacterSelectionBot m_Bot;
	public CharacterSelectionBot Bot
	{
		get { return m_Bot; }
	}

	[SerializeField]
	protected GameObject m_LightSpotContainer;

	protected bool m_IsEmpty = true;
	public bool IsEmpty
	{
		get { return m_IsEmpty; }
	}

	#endregion

	public virtual void Init(bool isEmpty = true)
	{
		// Touch is enabled only when the spot starts filled, so an empty spot ignores presses.
		SetEnabled(!isEmpty);
		m_IsEmpty = isEmpty;
	}

	public virtual void AddBot(GameEnums.eBotType botType)
	{
		m_IsEmpty = false;
		SetEnabled(true);
		m_Bot.Load(botType);
		m_LightSpotContainer.gameObject.SetActive(false);
	}

	public virtual void RemoveBot()
	{
		m_Bot.RemoveAnimation();
		m_IsEmpty = true;
		m_LightSpotContainer.gameObject.SetActive(true);
	}
}
