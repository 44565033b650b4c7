/*
 * Holds one ad service's latest status, the list of locations it has served, and an optional
 * timeout timer, and broadcasts every status change to subscribers. SendServiceStatus stores the
 * new status. On AD_DISPLAYED it also moves the shown location to the front of LocationsServed,
 * records it and the time as last shown, and stops the timer. It then invokes every subscriber, so
 * handlers always read the updated Status and AdInfo. StartAdvertisementTimer installs a new
 * tracker and StopAdvertisementTimer stops it and drops it, so ResumeTimer does nothing once the
 * timer has been stopped.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Landano.Advertisements.Utilities;

namespace Landano.Advertisements.Services
{
    public class AdStatusListener
    {
        public enum eAdvertisementServiceStatus
        {
            UNKNOWN                 = 0,
            AD_CACHE_REQUESTED      = 1, // request that an ad be cached
            AD_DISPLAY_REQUESTED    = 2, // request that an ad be shown
            AD_DISPLAY_TIME_OUT     = 3,
            AD_DISPLAYED            = 4,
            AD_CLOSED_BY_USER       = 5,
            AD_DISPLAY_FAILED       = 6,
            AD_DISMISSED            = 7,
            AD_CACHE_SUCCESS        = 8,
            AD_CACHE_FAILED         = 9,
            AD_CACHE_TIME_OUT       = 10,
            AD_CLICKED_BY_USER      = 11,
            AD_PAUSED               = 12,
            AD_PLAYING              = 13,
            AD_STOPPED              = 14,
            AD_REWARD_RECEIVED      = 15,
            AD_STATUS_CHECK         = 16
        }

        private AdvertisementTimerTracker m_AdvertisementServiceTimer;
        private AdService.Info m_AdInfo = AdService.Info.Empty;

        private eAdvertisementServiceStatus m_Status = eAdvertisementServiceStatus.UNKNOWN;
        /// <summary>
        /// Starting with an empty handler means the call in SendServiceStatus never meets a null
        /// delegate, even after every subscriber is removed.
        /// </summary>
        private event Action<AdStatusListener> m_OnAdStatusReceived = (AdStatusListener service) => { };

        private const int DEFAULT_WAIT_TIME            = 10;
        public const string DEFAULT_SERVICE_NAME      = "DEFAULT";

        /// <summary>
        /// Shared fallback listener, given a tracker of DEFAULT_WAIT_TIME that is built here but
        /// not started.
        /// </summary>
        public static readonly AdStatusListener DEFAULT_SERVICE = new AdStatusListener(DEFAULT_SERVICE_NAME)
        {
            m_Status = eAdvertisementServiceStatus.UNKNOWN,
            m_AdvertisementServiceTimer = new AdvertisementTimerTracker(DEFAULT_WAIT_TIME)
        };

        public AdStatusListener(string serviceName)
        {
            m_AdInfo.ServiceName = serviceName;
            // Builds a new list seeded with the entries of AdService.Info.Empty's list rather than
            // reusing that list object, so the later AddFirst and Remove calls work on this list.
            m_AdInfo.LocationsServed = new LinkedList<string>(AdService.Info.Empty.LocationsServed);
        }

        public event Action<AdStatusListener> OnAdStatusReceived
        {
            add
            {
                // Removing before adding keeps each handler subscribed at most once, so
                // registering the same callback again never makes it fire twice per status.
                m_OnAdStatusReceived -= value;
                m_OnAdStatusReceived += value;
            }
            remove
            {
                m_OnAdStatusReceived -= value;
            }
        }

        public eAdvertisementServiceStatus Status
        {
            get
            {
                return m_Status;
            }
        }

        public bool RefreshRequested { get; set; }

        public bool DidSucceedLastAttempt
        {
            get;
            set;
        }

        public AdService.Info AdInfo
        {
            get
            {
                return m_AdInfo;
            }
        }

        public void SendServiceStatus(eAdvertisementServiceStatus status)
        {
            m_Status = status;

            switch (m_Status)
            {
                case eAdvertisementServiceStatus.AD_DISPLAYED:
                {
                    // Reuses the location's existing node if present, otherwise makes a new one;
                    // for example [B, A] with A shown becomes [A, B], and a new C gives [C, B, A].
                    var locationNode = AdInfo.LocationsServed.Find(AdvertisementHelper.LocationBeingShown) ??
                                       new LinkedListNode<string>(AdvertisementHelper.LocationBeingShown);

                    if (AdInfo.LocationsServed.Contains(AdvertisementHelper.LocationBeingShown))
                    {
                        // A LinkedListNode must be detached before AddFirst, which throws on a
                        // node that already belongs to a list.
                        AdInfo.LocationsServed.Remove(locationNode);
                    }

                    AdInfo.LocationsServed.AddFirst(locationNode);
                    m_AdInfo.LastShownLocation = AdInfo.LocationsServed.First.Value;
                    m_AdInfo.LastShownTime = AdUtils.GetUnixTimestamp();

                    // The ad is on screen, so the pending display timeout must not fire
                    // AD_DISPLAY_TIME_OUT later.
                    StopAdvertisementTimer();
                }
                break;
            }

            m_OnAdStatusReceived(this);
        }

        /// <summary>
        /// Each call creates and starts a new tracker, so the timer type and duration come from
        /// this call only.
        /// </summary>
        public void StartAdvertisementTimer(AdvertisementTimerTracker.eTimerType timerType, float time = DEFAULT_WAIT_TIME)
        {
            m_AdvertisementServiceTimer = new AdvertisementTimerTracker(time);
            m_AdvertisementServiceTimer.StartTimer(timerType);
        }

        public void StopAdvertisementTimer()
        {
            if (m_AdvertisementServiceTimer != null)
            {
                m_AdvertisementServiceTimer.StopTimer();
                m_AdvertisementServiceTimer = null;
            }
        }

        public void ResumeTimer()
        {
            if (m_AdvertisementServiceTimer != null)
            {
                m_AdvertisementServiceTimer.Resume();
            }
        }
    }
}
