using System.Collections.Generic;
using UnityEngine;

public class CharacterSelectionFTUX : MonoBehaviour
{
        //Will not show other bots
	private bool m_IsInFTUX;

	private List<CharacterButton> m_CharacterButtons = new List<CharacterButton>();
	private List<CharacterButton> m_UnusedButtons = new List<CharacterButton>();
	
	/// <summary>
	/// Indexed by completed mission count. Adding a set extends the FTUX by one mission.
	/// </summary>
	private static readonly List<HashSet<GameEnums.eBotType>> FTUX_BOTS = new List<HashSet<GameEnums.eBotType>>
	{
		// Before any mission is completed, only Blades is available
		new HashSet<GameEnums.eBotType>{ GameEnums.eBotType.BLADES },

		// Completing the first mission will unlock Chase
		new HashSet<GameEnums.eBotType>{ GameEnums.eBotType.BLADES, GameEnums.eBotType.CHASE },
	};
	
	public bool IsInFTUX
	{
		get { return m_IsInFTUX; }
	}
	
	public List<CharacterButton> AvailableCharacters
	{
		get { return m_CharacterButtons; }
	}
		
	public void Initialize(List<CharacterButton> characterButtons)
	{	
		// True only while the count indexes FTUX_BOTS, so the lookup below stays in range. For
		// example, 1 completed mission gives Blades and Chase.
		m_IsInFTUX = Singleton<MissionManager>.Instance.CompletedMissionCount < FTUX_BOTS.Count;

		// Outside the FTUX every button stays available.
		m_CharacterButtons.AddRange(characterButtons);

		if (m_IsInFTUX)
		{
			// Stash the buttons aside so we can disable the unused ones all at once.
			m_UnusedButtons.AddRange(characterButtons);

			// If in FTUX, only use the FTUX bots.
			HashSet<GameEnums.eBotType> ftuxBots = FTUX_BOTS[Singleton<MissionManager>.Instance.CompletedMissionCount];

			// Remove the remaining buttons from the player's selectable ones.
			m_CharacterButtons.RemoveAll(x => { return !ftuxBots.Contains(x.BotType); });

			// Set aside the remaining buttons so we can disable them.
			m_UnusedButtons.RemoveAll(x => { return ftuxBots.Contains(x.BotType); });
			
			foreach(CharacterButton b in m_UnusedButtons)
			{
				b.DisableForFTUX();		
			}
		}

		// The component stays active only during the FTUX.
		gameObject.SetActive(m_IsInFTUX);
	}
}
