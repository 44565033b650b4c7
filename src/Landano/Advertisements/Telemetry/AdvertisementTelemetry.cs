/*
 * Builds TelemetryEvent objects from AdTelemetryData, sends them to LandanoTelemetry, and keeps
 * watched-ad counters per ad type. These counters are saved through SaveManager and mirrored as
 * user properties. Events have one of two shapes. The custom shape packs type, location and
 * service into a dotted event name. The mediation shape keeps the event name and adds provider
 * fields, consuming AdvertisementHelper.SecondaryAdService. The counters are static and start at
 * zero, so LoadAdWatchedCount should run before SaveAdCount or the saved totals are overwritten
 * with counts starting from one.
 */
using System;
using TelraTia.Telemetry;

namespace Landano.Advertisements.Telemetry
{
    public static class AdvertisementTelemetry
    {

        public const string AD_PROMPT = "ADPROMPT";

        private const string REWARD_WATCHED_SAVE_KEY = "REWARD_WATCHED_COUNT";
        private const string INTERSTITIAL_WATCHED_SAVE_KEY = "INTERSTITIAL_WATCHED_COUNT";
        private const string VIDEO_WATCHED_SAVE_KEY = "VIDEO_WATCHED_COUNT";

        private static int m_RewardWatched;
        private static int m_InterWatched;
        private static int m_VideoWatched;

        public static TelemetryEvent GetTelemetryEvent(AdTelemetryData data)
        {
            string eventName = data.EventName;
            string serviceName = data.ServiceName;
            string type = string.Empty;
            string locationName = string.Empty;

            // Type and location are uppercased for the event name; either one left null becomes an
            // empty segment.
            if (data.AdEntry.Location != null)
            {
                locationName = data.AdEntry.Location.ToUpper();
            }

            if (data.AdEntry.Type != null)
            {
                type = data.AdEntry.Type.ToUpper();
            }

            //ADPROMPT action recorded before any ads actually fired so can use the name of the last fired
            // system to replace the word SPLIT TEST. work out which system fires ads here
            if (data.EventName.Equals(AD_PROMPT) && AdvertisementHelper.LastSuccessfullAdService != null )
            {
                serviceName = AdvertisementHelper.LastSuccessfullAdService.ServiceName;
            }

            TelemetryEvent telemetryEvent;

            //if we do not want mediation data then this can be seen as a custom telemetry event
            if (!data.IncludeMediationData)
            {
                // For example, event "ADPROMPT", type "reward", location "shop" and service "X"
                // give "ADPROMPT.REWARD.SHOP.X".
                eventName = data.EventName + "." + type + "." + locationName + "." + serviceName;

                if (string.IsNullOrEmpty(AdvertisementHelper.SecondaryAdService) == false)
                {
                    // A secondary service adds one more segment, as in "ADPROMPT.REWARD.SHOP.X.Y",
                    // and is left set, unlike in the mediation branch.
                    eventName = eventName + "." + AdvertisementHelper.SecondaryAdService;
                }

                telemetryEvent = new TelemetryEvent(eventName);

                string viewName = string.Empty;

                // The view parameter is an empty string when no view is current.
                if ((FlowManager.Instance.CurrentView != null))
                {
                    viewName = FlowManager.Instance.CurrentView.name;
                }

                telemetryEvent.AddParameter("view", viewName);
                telemetryEvent.AddParameter("custom", "True");
            }
            else
            {
                string mediationPlatformName = null;

                string secondaryPlatform = AdvertisementHelper.SecondaryAdService;
                // When a secondary service is set, it is reported as the provider and the original
                // service name moves to mediationService.
                if (string.IsNullOrEmpty(secondaryPlatform) == false)
                {
                    mediationPlatformName = serviceName;
                    serviceName = secondaryPlatform;
                    // Clearing the global means only this one event reports the swap; later events
                    // report the primary service until the secondary service is set again.
                    AdvertisementHelper.SecondaryAdService = null;
                }

                telemetryEvent = new TelemetryEvent(eventName);

                string viewName = string.Empty;

                if ((FlowManager.Instance.CurrentView != null))
                {
                    viewName = FlowManager.Instance.CurrentView.name;
                }

                telemetryEvent.AddParameter("view", viewName);
                telemetryEvent.AddParameter("custom", "True");

                if (string.IsNullOrEmpty(mediationPlatformName) == false)
                {
                    telemetryEvent.AddParameter("mediationService", mediationPlatformName);
                }

                telemetryEvent.AddParameter("ad_type", type);
                telemetryEvent.AddParameter("provider", serviceName);
                // Unlike the dotted name, this uses the location exactly as stored, without
                // uppercasing.
                telemetryEvent.AddParameter("location_name", data.AdEntry.Location);

                if (string.IsNullOrEmpty(data.AdDuration) == false)
                {
                    telemetryEvent.AddParameter("duration", data.AdDuration);
                }
            }

            return telemetryEvent;
        }

        public static void LogEvent(TelemetryEvent telemetryEvent)
        {
            // A null event is dropped silently.
            if (telemetryEvent != null)
            {
                LandanoTelemetry.LogEvent(telemetryEvent, true);
            }
        }

        /// <summary>
        /// Increments only the counter that matches the type, saves it, and sets a user property
        /// under the same key; for example, a Reward count of 3 becomes 4. Any other type changes
        /// no counter but still runs UpdateUserProperties.
        /// </summary>
        public static void SaveAdCount(AdConfig.AdType type)
        {
            switch (type)
            {
                case AdConfig.AdType.Interstitial:
                    m_InterWatched++;
                    SaveManager.Instance.Save(INTERSTITIAL_WATCHED_SAVE_KEY, m_InterWatched);
                    LandanoTelemetry.SetUserProperty(INTERSTITIAL_WATCHED_SAVE_KEY, m_InterWatched.ToString());
                    break;
                case AdConfig.AdType.Reward:
                    m_RewardWatched++;
                    SaveManager.Instance.Save(REWARD_WATCHED_SAVE_KEY, m_RewardWatched);
                    LandanoTelemetry.SetUserProperty(REWARD_WATCHED_SAVE_KEY, m_RewardWatched.ToString());
                    break;
                case AdConfig.AdType.Video:
                    m_VideoWatched++;
                    SaveManager.Instance.Save(VIDEO_WATCHED_SAVE_KEY, m_VideoWatched);
                    LandanoTelemetry.SetUserProperty(VIDEO_WATCHED_SAVE_KEY, m_VideoWatched.ToString());
                    break;
            }
            LandanoTelemetry.UpdateUserProperties();
        }

        /// <summary>
        /// Each counter is passed to Load along with its key and replaced by what Load returns.
        /// </summary>
        public static void LoadAdWatchedCount()
        {
            m_InterWatched = SaveManager.Instance.Load(INTERSTITIAL_WATCHED_SAVE_KEY, m_InterWatched);
            m_RewardWatched = SaveManager.Instance.Load(REWARD_WATCHED_SAVE_KEY, m_RewardWatched);
            m_VideoWatched = SaveManager.Instance.Load(VIDEO_WATCHED_SAVE_KEY, m_VideoWatched);
        }

    }
}
