using RescueBots.Progression;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Replace the ship by a static and Play Morroco 's fading in.
/// </summary>
public class MainMenuMorrocoState : MainMenuState
{
	#region var
	protected const float MORROCO_APPEARING_TIME = 1.5f;

	[SerializeField]
	protected GameObject m_MorrocoStaticScreen;

	[SerializeField]
	protected AudioClip m_EvilLaugh;

	/// <summary>
	/// One timer drives both phases: the fade-in, then the hold before the static screen is hidden,
	/// each lasting MORROCO_APPEARING_TIME seconds.
	/// </summary>
	protected Timer m_MorrocoTimer = new Timer(MORROCO_APPEARING_TIME);

	#endregion

	#region override funcs

	public override void UpdateState()
	{
		base.UpdateState();
		m_MorrocoTimer.Update();
	}

	public override void OnBegin()
	{
		base.OnBegin();

		List<MissionData> activeMissions = new List<MissionData>(Singleton<MissionManager>.Instance.GetActiveMissions());
		// Only an unrevealed boss fight triggers the reveal; otherwise the state finishes at once
		// without swapping channels.
		if (activeMissions.Exists((x) => x.IsBossFight && !x.DidReveal))
		{
			// Lets the pause manager hold the timer, so a paused game does not end the reveal
			// early.
			m_MorrocoTimer.IsHandlingPauseManager = true;
			m_MorrocoTimer.m_OnDone = OnMoroccoAppeared;

			// Waits for the channel switch to finish before showing Morrocco
			m_Context.ChannelSwapper.m_OnMiddleChannelSwap = OnMiddleChannelSwap;
			m_Context.ChannelSwapper.SwapChannels();
		}
		else
		{
			m_IsDone = true;
		}
	}
	#endregion

	protected virtual void OnMiddleChannelSwap()
	{
		
		m_MorrocoStaticScreen.SetActive(true);
		m_MorrocoTimer.Start();

		AudioManager.Instance.PlaySFX("TRBGRH_Haz_ChannelSwitch");
	}

	protected virtual void OnMoroccoAppeared()
	{		
		PlayVOs();

		AudioManager.Instance.PlaySFX(m_EvilLaugh);

		// The same timer is reused for the second phase by swapping its callback before restarting
		// it.
		m_MorrocoTimer.m_OnDone = OnMorrocoDone;
		m_MorrocoTimer.Start();
	}

	/// <summary>
	/// Decide if it is the First time Morrocco appears or not.
	/// Plays different VOs according to that situation.
	/// </summary>
	protected virtual void PlayVOs()
	{		
		// A completed boss count of zero marks the first appearance and selects the first VO.
		if (Singleton<MissionManager>.Instance.CompletedBossCount == 0)
		{
			SingletonComponent<CodyController>.Instance.Play("MAIN_MENU_MORROCO_01", CodyController.eAnimationType.ShowingSomething, true, true);
		}
		else
		{
			SingletonComponent<CodyController>.Instance.Play("MAIN_MENU_MORROCO_02", CodyController.eAnimationType.ShowingSomething, true, true);
		}
	}

	protected virtual void OnMorrocoDone()
	{
		m_MorrocoStaticScreen.SetActive(false);
		m_IsDone = true;
	}
}
