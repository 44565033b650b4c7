/*
 * Decides which marketing prompt, if any, to show when the main menu is entered, then finishes.
 * After Cody stops talking, it shows the launch interstitial once, guarded by a static flag shared
 * across instances. After a completed mission, it offers the rate popup if due, or otherwise a
 * MainMenu interstitial once past the first mission. When returning from the map or character
 * selection past that point, it shows a HomeButton interstitial. When the rate popup opens, the
 * state stays active until focus returns.
 */
using Landano.Advertisements;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenuMarketingState : MainMenuState
{
	private static readonly HashSet<string> HOME_INTERSTITIAL_KEYS = new HashSet<string>() { "CHARACTER_SELECTION", "HAZARD_MAP" };

	private const string NB_MINIGAME_COMPLETED_BEFORE_CHARTBOOST = "NbMinigameCompletedBeforeChartboost";

	/// <summary>
	/// Starts true and is cleared on the first marketing pass; MainMenuContext reads it to tag
	/// telemetry as forced.
	/// </summary>
	private static bool m_IsLaunch = true;
	public static bool IsLaunch { get { return m_IsLaunch; } }

    private bool m_IsWaitingOnRateThisApp = false;

	public override void OnBegin()
	{
		base.OnBegin();
		StartCoroutine(WaitAndTriggerMarketing());
	}

	public override void OnEnd()
	{
		base.OnEnd();

		m_IsWaitingOnRateThisApp = false;

		AudioManager.Instance.ResumeVOSFX();
	}

	public override void OnFocusGained()
	{
		base.OnFocusGained();
		
		// With the rate popup pending, completion happens here on regained focus instead of at the
		// end of the coroutine.
		if (m_IsWaitingOnRateThisApp)
		{
			m_IsDone = true;
		}
	}

	private IEnumerator WaitAndTriggerMarketing()
	{
		// wait for cody to finish talking before showing interstitial
		while(SingletonComponent<CodyController>.Instance.IsCodyTalking)
		{
			yield return null;
		}

		// True once at least one mission has been completed.
		bool isPastFTUXLoop = Singleton<MissionManager>.Instance.CompletedMissionCount > 0;

		if (IsLaunch)
		{
			m_IsLaunch = false;
			Landano.Advertisements.AdvertisementHelper.ShowInterstitial("Launch");
		}
		else if(m_Context.DidCompleteMission == true)
		{
            // show the rate popup if it is due
            if (SingletonComponent<RateThisAppManager>.Instance.TriggerPopup())
            {
                m_IsWaitingOnRateThisApp = true;
                // Exits without setting m_IsDone, leaving completion to OnFocusGained.
                yield break;
            }
            else if(isPastFTUXLoop)
			{
                Landano.Advertisements.AdvertisementHelper.ShowInterstitial("MainMenu");
			}
		}
		// past the ftux loop, show an interstitial when coming back from the map or character selection
		else if(isPastFTUXLoop && HOME_INTERSTITIAL_KEYS.Contains(SingletonComponent<FlowManager>.Instance.LastActiveViewKey))
		{
			Landano.Advertisements.AdvertisementHelper.ShowInterstitial("HomeButton");
		}

		m_IsDone = true;
	}
}
