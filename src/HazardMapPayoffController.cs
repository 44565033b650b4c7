/*
 * Plays the background payoff animation shown after a hazard. InitializePayoff loads the current
 * disaster's background asset and sets up its parallax controller for the hazard's bot type.
 * StartPayoff then plays an optional voice line and the parallax, and the finish callback fades
 * the background and runs the caller's completion action. StartPayoff returns false and does
 * nothing while m_IsReady is unset.
 */
using TelraTia.Extensions;
using RescueBots.Common;
using RescueBots.Services;
using System;
using UnityEngine;

public class HazardMapPayoffController : MonoBehaviour {
	[SerializeField]
	private ResourceAssetLoader.Loader m_Loader;
	private BackgroundParallaxController m_ParallaxController;

	private Action m_OnPayoffAnimationCompleted;
	private Hazard m_PayoffHazard;

	private bool m_IsReady;

	public void InitializePayoff(Hazard payoffHazard) {
		m_PayoffHazard = payoffHazard;

		if (m_Loader != null) {
			var go = m_Loader.LoadAndAssignAssetAsChildren(Singleton<MissionManager>.Instance.CurrentDisaster.ToString(), 
				m_Loader.transform);
			if (go != null) {
				m_ParallaxController = go.GetComponent<BackgroundParallaxController>();
				m_ParallaxController.Init(m_Loader, m_PayoffHazard.BotType);
			} else {
				Debug.LogError("No BackgroundParallaxController found for " + Singleton<MissionManager>.Instance.CurrentDisaster + " payoff.");
			}
		}

		// Readiness depends only on a parallax controller being held. A missing loader keeps
		// whatever controller an earlier call left.
		m_IsReady = m_ParallaxController != null;
	}

	public bool StartPayoff(Action onPayoffAnimationCompleted = null) {
		if (m_IsReady) {
			m_OnPayoffAnimationCompleted = onPayoffAnimationCompleted;
			// Bot types with no entry in the dictionary get the animation without a voice line.
			if (CodyVOs.m_PayoffDictionary.ContainsKey(m_PayoffHazard.BotType.ToString())) {
				SingletonComponent<CodyController>.Instance.Play(
					CodyVOs.m_PayoffDictionary[m_PayoffHazard.BotType.ToString()],
					CodyController.eAnimationType.Idle, false, true);
			}
			m_ParallaxController.PlayBGParallax(OnMinigamePayoffFinished);

			return true;
		}
		return false;
	}

	public bool StartPayoff(Hazard payoffHazard, Action onPayoffAnimationCompleted = null) {
		InitializePayoff(payoffHazard);
		return StartPayoff(onPayoffAnimationCompleted);
	}

	protected virtual void OnMinigamePayoffFinished() {
		m_ParallaxController.FadeBG();
		if (m_OnPayoffAnimationCompleted != null) {
			m_OnPayoffAnimationCompleted();
			// Cleared after the call, so a later finish without a new StartPayoff does not repeat
			// the action.
			m_OnPayoffAnimationCompleted = null;
		}
	}
}
