/*
 * Plays an intro video. After the base load, it swaps in the final boss fight resource when the
 * current mission is a final boss; otherwise the resource already assigned stays.
 */
using UnityEngine;
using System.Collections.Generic;
using TelraTia.VideoResources;
using RescueBots.Progression;

public class MorbotsIntroVideoView : VideoView 
{
	#region VideoView

	[SerializeField]
	protected VideoResource m_FinalBossFightMorbotsIntro;

	/// <summary>
	/// Dynamically determines which Video Resource to play.
	/// </summary>
	public override void OnViewLoaded(Dictionary<string, object> parameters)
	{
		base.OnViewLoaded(parameters);
		if (Singleton<MissionManager>.Instance.CurrentMission.IsFinalBoss)
		{
			m_VideoResource = m_FinalBossFightMorbotsIntro;
		}
	}
	#endregion
}
