/*
 * Times out one ad caching or display attempt. While the timer runs, it is advanced by
 * UpdateRunner's per-frame callback. When it expires, it sends AD_CACHE_TIME_OUT or
 * AD_DISPLAY_TIME_OUT to the listener of AdvertisementHelper.CurrentProcessingAdService at that
 * moment, whichever listener started it. StopTimer unsubscribes and clears the done callback, so a
 * stopped tracker cannot report.
 */
using TelraTia.Telemetry;
using Landano.Advertisements.Services;

namespace Landano.Advertisements.Utilities
{
    public class AdvertisementTimerTracker
    {
        public enum eTimerType
        {
            NONE,
            AD_CACHING,
            AD_DISPLAY
        }

        private Timer m_AdTimer;

        private eTimerType m_TimerType;
        private bool m_ResumeTimer = false;

        public AdvertisementTimerTracker(float time)
        {
            m_AdTimer = new Timer(time, true);
        }

        public void StartTimer(eTimerType timerType)
        {
            // A tracker that is already running ignores later starts, so the first timer type is
            // kept.
            if (!m_AdTimer.IsStarted)
            {
                m_TimerType = timerType;
                UpdateRunner.UpdateCallback += OnUpdate;
                m_AdTimer.m_OnDone = OnTimerDone;
                m_AdTimer.IsHandlingPauseManager = false;
                m_AdTimer.Start();
            }
        }

        public void StopTimer()
        {
            UpdateRunner.UpdateCallback -= OnUpdate;
            m_AdTimer.m_OnDone = null;
            m_AdTimer.Stop();
        }

        /// <summary>
        /// Makes the next update skip advancing the timer once; ticking then continues normally.
        /// </summary>
        public void Resume()
        {
            m_ResumeTimer = true;
        }

        private void OnUpdate()
        {
            if(m_ResumeTimer)
            {
                m_ResumeTimer = false;
                return;
            }

            if (m_AdTimer != null)
            {
                m_AdTimer.Update();
            }
        }

        private void OnTimerDone()
        {
            // Unsubscribing first stops further ticks once the timeout has been reported.
            UpdateRunner.UpdateCallback -= OnUpdate;

            // A NONE timer type leaves this as UNKNOWN, which is still sent.
            AdStatusListener.eAdvertisementServiceStatus status = AdStatusListener.eAdvertisementServiceStatus.UNKNOWN;

            AdStatusListener adService = AdvertisementHelper.CurrentProcessingAdService.Listener;
            switch (m_TimerType)
            {
                case eTimerType.AD_CACHING:
                    status = AdStatusListener.eAdvertisementServiceStatus.AD_CACHE_TIME_OUT;
                    break;
                case eTimerType.AD_DISPLAY:
                    status = AdStatusListener.eAdvertisementServiceStatus.AD_DISPLAY_TIME_OUT;
                    break;
            }

            adService.SendServiceStatus(status);
        }
    }
}
