/*
 * Plays a safety tip on the main menu after a mission. If any requirement fails, it finishes at
 * once. Otherwise it swaps channels, shows Zalvimex Prime at the swap midpoint, plays an intro VO
 * and then the numbered tip VO, and finishes when that ends. A skip button works from the midpoint
 * on, and m_Skipped stops the intro's completion callback from starting the tip after a skip.
 */
using TelraTia.Extensions;
using UnityEngine;

/// <summary>
/// Play a random Safety Tip VO if requirements are filled
/// </summary>
public class MainMenuSafetyTipState : MainMenuState
{
	#region var

	private const string SAFETY_VO_FORMAT = "SAFETY_{0}";

	/// <summary>
	/// number of safety tips in the game, used for VO killing
	/// </summary>
	private const int NB_SAFETY_TIPS = 15;
	private const string VO_NB_FORMAT = "D2";
	private const int SAFETY_TIP_FREQUENCY = 2;

	/// <summary>
	/// Zalvimex Prime who appears in a corner of the screen during SafetyTip VO
	/// </summary>
	[SerializeField]
	protected GameObject m_ZalvimexPrime;

	protected bool m_Skipped = false;

	#endregion

	#region unity funcs

	protected override void Awake()
	{
		base.Awake();

		m_ZalvimexPrime.SetActive(false);
	}
	#endregion

	#region base funcs

	public override void OnBegin()
	{
		base.OnBegin();

		m_Skipped = false;

		// Tips run only with VO enabled, after a completed non-boss mission, with no active boss,
		// and on even completed-mission counts (4 passes, 5 does not).
		if (!AudioManager.Instance.IsVOEnabled ||
			!m_Context.DidCompleteMission ||
			m_Context.DidCompleteBossFight ||
			Singleton<MissionManager>.Instance.CompletedMissionCount % SAFETY_TIP_FREQUENCY != 0 ||
			Singleton<MissionManager>.Instance.HasActiveBoss())
		{
			OnSafetyVOCompleted();
		}
		else
		{
			SingletonComponent<CodyController>.Instance.Stop(false);

			// Waits for the channel switch to finish before showing Zalvimex Prime & Starting the safety tip VO.
			m_Context.ChannelSwapper.m_OnMiddleChannelSwap = OnMiddleChannelSwap;
			m_Context.ChannelSwapper.SwapChannels();
		}
	}

	public override void OnEnd()
	{
		// Touches are ignored again on leaving, undoing the enabling done at the swap midpoint.
		SingletonComponent<FlowManager>.Instance.IsIgnoringTouches = true;
		base.OnEnd();

		m_Context.OnSkipped -= OnSkipButtonPressed;
	}
	#endregion

	protected virtual void OnMiddleChannelSwap()
	{
		m_ZalvimexPrime.SetActive(true);

		SingletonComponent<CodyController>.Instance.Play("SAFETY_TIP", CodyController.eAnimationType.Idle, true, true);
		StartCoroutine(GenericFunctions.WaitForVOEnded(OnIntroVOFinished));

		m_Context.OnSkipped += OnSkipButtonPressed;
		SingletonComponent<FlowManager>.Instance.IsIgnoringTouches = false;

		AudioManager.Instance.PlaySFX("TRBGRH_Haz_ChannelSwitch");
	}

	protected virtual void PlayNextSafetyTipVO()
	{
		// Worked example: 6 completed missions give 6 / 2 = 3, then 3 % 15 + 1 = 4, so the key is
		// "SAFETY_04". The number cycles through 1 to 15.
		int vo = Singleton<MissionManager>.Instance.CompletedMissionCount / SAFETY_TIP_FREQUENCY;
		vo = vo % NB_SAFETY_TIPS + 1;

		CodyController.sCodyVOData safetyVO = new CodyController.sCodyVOData(string.Format(SAFETY_VO_FORMAT, vo.ToString(VO_NB_FORMAT)));

		SingletonComponent<CodyController>.Instance.Play(safetyVO, CodyController.eAnimationType.ShowingSomething, true, false);
	}

	private void OnSafetyVOCompleted()
	{
		m_ZalvimexPrime.SetActive(false);
		if (Singleton<MissionManager>.Instance.LastCompletedDisaster != GameEnums.eDisasterType.NONE)
		{
			Telemetry.RescueTip_Completed(Singleton<MissionManager>.Instance.LastCompletedDisaster.ToString().EnumToAssetName());
		}
		m_IsDone = true;
	}

	private void OnSkipButtonPressed()
	{
		m_Skipped = true;
		// Unsubscribing here keeps a second press from finishing the state twice.
		m_Context.OnSkipped -= OnSkipButtonPressed;

		SingletonComponent<CodyController>.Instance.Stop(false);

		OnSafetyVOCompleted();
	}

	private void OnIntroVOFinished()
	{
		if (m_Skipped)
		{
			return;
		}

		PlayNextSafetyTipVO();
		StartCoroutine(GenericFunctions.WaitForVOEnded(OnSafetyVOCompleted));
	}
}
