/*
 * Animates the payoff progress bar filling by one mission. On begin, it fits the overlay clipping
 * to the current completed count and fades the overlay in. After a 0.1 s delay, the same timer
 * runs for m_MeterUpdateTime, feeding the elapsed fraction to the bar on each tick. When filling
 * ends, the bar snaps to full, the new mission is counted, a boss marker bounces if its threshold
 * was reached, and the overlay fades out. The state is done only at the end of that fade.
 */
using RescueBots.Scenes.DisasterMap;

using UnityEngine;
using System.Collections;
using System;
using TelraTia.Extensions;

namespace RescueBots.Scenes.DisasterMap.Payoff
{
	public class ConsolePayoffUpdateProgressState : ConsolePayoffState
	{
		private const float UPDATE_DELAY = 0.1f;
		private const float OVERLAY_FADE_TIME = 0.3f;

		[SerializeField]
		private ConsoleProgressBarAsset m_ProgressBarOverlay;
		[SerializeField]
		private BouncyScale m_BossBounce;

		[Header("Timing")]
		[SerializeField]
		private float m_MeterUpdateTime;

		[Header("SFX")]
		[SerializeField]
		private AudioClip m_MeterFillSFX;

		/// <summary>
		/// Shared by the delay and fill phases; its callbacks are swapped between them.
		/// </summary>
		private Timer m_StateTimer = new Timer(0f);

		protected ConsoleProgressBar ProgressBar
		{
			get
			{
				return m_ConsolePayoffContext.ProgressBar;
			}
		}

		private void Awake()
		{
			// The overlay starts invisible until FadeOverlayIn runs.
			m_ProgressBarOverlay.SetAlpha(0f);
		}

		public override void OnBegin()
		{
			base.OnBegin();
			m_ProgressBarOverlay.UpdateClipping(ProgressBar.CurrentClipPosition, ProgressBar.TotalMissions, Singleton<MissionManager>.Instance.CompletedMissionCount);
			StartStoppableCoroutine(FadeOverlayIn());

			m_StateTimer.IsHandlingPauseManager = true;
			// Clearing the update callback keeps the delay phase from moving the meter.
			m_StateTimer.m_OnUpdate = null;
			m_StateTimer.m_OnDone = StartProgressUpdate;
			m_StateTimer.Start(UPDATE_DELAY);

			AudioManager.Instance.PlaySFX(m_MeterFillSFX);
		}

		public override void UpdateState()
		{
			base.UpdateState();
			m_StateTimer.Update();
		}

		private void StartProgressUpdate()
		{
			m_StateTimer.m_OnUpdate = UpdateMeter;
			m_StateTimer.m_OnDone = OnMeterUpdated;
			m_StateTimer.Start(m_MeterUpdateTime);
		}

		private void UpdateMeter()
		{
			// Example: with m_MeterUpdateTime at 2 s and 0.5 s elapsed, the fraction is 0.25. The
			// overlay counts the new mission only once the fraction reaches 1.
			float num = m_StateTimer.TimeSpent / m_StateTimer.StartTime;
			ProgressBar.UpdateProgressBar(num);
			m_ProgressBarOverlay.UpdateClipping(ProgressBar.CurrentClipPosition, ProgressBar.TotalMissions, Singleton<MissionManager>.Instance.CompletedMissionCount + ((num >= 1f) ? 1 : 0));
		}

		private void OnMeterUpdated()
		{
			ProgressBar.UpdateProgressBar(1f);
			m_ProgressBarOverlay.UpdateClipping(ProgressBar.CurrentClipPosition, ProgressBar.TotalMissions, Singleton<MissionManager>.Instance.CompletedMissionCount + 1);


			BossMarker outBossMarker = null;
			// Counts here include the mission being paid off, one more than CompletedMissionCount.
			bool isBossThresholdReached =  ProgressBar.IsBossThresholdReached(ref outBossMarker, Singleton<MissionManager>.Instance.CompletedMissionCount + 1);

			if (isBossThresholdReached && outBossMarker != null)
			{
				m_BossBounce.ItemToScale = outBossMarker.gameObject;
				m_BossBounce.Initialize(false);
				// The marker's StartHint is passed as the bounce's callback.
				m_BossBounce.StartBounce(new Action(outBossMarker.StartHint), null);
			}

			StartStoppableCoroutine(FadeOverlayOut());
		}

		private IEnumerator FadeOverlayIn()
		{
			for (float time = 0f; time <= OVERLAY_FADE_TIME; time += Time.deltaTime)
			{
				m_ProgressBarOverlay.SetAlpha(time / OVERLAY_FADE_TIME);
				yield return null;
			}
			// The loop can stop just short of full alpha, so the final value is set explicitly.
			m_ProgressBarOverlay.SetAlpha(1f);
		}

		private IEnumerator FadeOverlayOut()
		{
			for (float time = 0f; time <= OVERLAY_FADE_TIME; time += Time.deltaTime)
			{
				m_ProgressBarOverlay.SetAlpha(1f - time / OVERLAY_FADE_TIME);
				yield return null;
			}
			m_ProgressBarOverlay.SetAlpha(0f);
			// Done is signalled only here, after the fade-out has finished.
			m_IsDone = true;
		}
	}
}
