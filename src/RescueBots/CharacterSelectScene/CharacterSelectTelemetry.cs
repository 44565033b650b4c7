/*
 * Telemetry for the character select scene. When the view closes through the roll-out action, it
 * reports the selected bots and the time spent in the scene.
 */
using System;
using System.Collections.Generic;
using RescueBots.BI;
using TelraTia.Extensions;

namespace RescueBots.CharacterSelectScene
{
	/// <summary>
	/// Sends BI event data for the character select scene.
	/// </summary>
	public class CharacterSelectTelemetry : SceneTelemetry
	{
		/// <summary>
		/// Used to determine parameter order for sending the BI event using Telemetry.cs.
		/// </summary>
		private static readonly List<GameEnums.eBotType> PARAMETER_ORDER = new List<GameEnums.eBotType>()
		{
			GameEnums.eBotType.BLADES,
			GameEnums.eBotType.CHASE,
			GameEnums.eBotType.BOULDER,
			GameEnums.eBotType.HEATWAVE,
			GameEnums.eBotType.BUMBLEBEE,
			GameEnums.eBotType.ZALVIMEX_PRIME
		};

		public CharacterSelectTelemetry(View view) : base(view)
		{

		}

		protected override bool CanSendEvent(Dictionary<string, object> parameters)
		{
			// An event is sent only if the last flow action was GO_TO_ROLL_OUT.
			return SingletonComponent<FlowManager>.Instance.LastUsedActionKey.CompareTo("GO_TO_ROLL_OUT") == 0;
		}

		protected override void SendEvent()
		{
			base.SendEvent();

			// Builds an ampersand-separated list of asset names. Example: two selected bots
			// produce their two names joined by a single "&"; with no selected bots the list stays
			// empty.
			string bots = string.Empty;

			foreach (GameEnums.eBotType botType in Singleton<MissionManager>.Instance.CurrentMission.SelectedBots)
			{
				if (string.IsNullOrEmpty(bots))
				{
					bots = botType.ToString().EnumToAssetName();
				}
				else
				{
					bots += "&" + botType.ToString().EnumToAssetName();
				}
			}

			// GetDuration comes from SceneTelemetry and is sent together with the bot list.
			Telemetry.CloseCharacterSelect(bots, GetDuration());
		}
	}
}
