using UnityEngine;

/// <summary>
/// Simple script that holds an anchor for a bot's transformation animation. 
/// </summary>
public class BotTransformationAnchor : MonoBehaviour
{
	/// <summary>
	/// Set in the inspector to link this anchor to one bot's transformation animation.
	/// </summary>
	[SerializeField]
	protected GameEnums.eBotType m_BotType;

	public GameEnums.eBotType BotType
	{
		get
		{
			return m_BotType;
		}
	}
}
