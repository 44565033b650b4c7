/// <summary>
/// Panel object that can display non-default notifications when its character in selection is locked
/// </summary>
public class CharacterUIPanel : UIPanel
{
	#region Protected members

	[UnityEngine.SerializeField]
	protected GameEnums.eBotType m_BotType;
	/// <summary>
	/// Set in the inspector to tie the panel to one character.
	/// </summary>
	public GameEnums.eBotType BotType
	{
		get { return m_BotType; }
	}

	#endregion
}
