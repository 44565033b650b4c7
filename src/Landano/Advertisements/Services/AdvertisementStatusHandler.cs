/*
 * Applies operations across every service in AdvertisementHelper.RegisteredServices through each
 * service's listener: subscribing or unsubscribing one status callback, stopping all timeout
 * timers, and asking whether a location has been served. Only services registered at the time of
 * the call are affected, so a service registered afterwards does not receive an earlier callback.
 * Registering the same callback twice is harmless because the listener's add accessor removes it
 * before adding it.
 */
using System;
using System.Collections.Generic;

namespace Landano.Advertisements.Services
{
    public static class AdvertisementStatusHandler
    {
        public static void RegisterAdvertisementCallbacks(Action<AdStatusListener> callback)
        {
            foreach (AdService service in AdvertisementHelper.RegisteredServices)
            {
                service.Listener.OnAdStatusReceived += callback;
            }
        }

        public static void UnRegisterAdvertisementCallbacks(Action<AdStatusListener> callback)
        {
            foreach (AdService service in AdvertisementHelper.RegisteredServices)
            {
                service.Listener.OnAdStatusReceived -= callback;
            }
        }

        /// <summary>
        /// A null or empty servicesToCheck means every service is checked; otherwise services whose
        /// ServiceName is not in the list are skipped. Returns on the first match, and returns
        /// false when no service matches; for example, with ["A"] and the location served only by B
        /// the result is false.
        /// </summary>
        public static bool DidShowAdAtLocation(string location, List<string> servicesToCheck)
        {
            bool didShow = false;
            foreach (AdService service in AdvertisementHelper.RegisteredServices)
            {
                if(servicesToCheck != null && servicesToCheck.Count > 0)
                {
                    if(servicesToCheck.Contains(service.ServiceName) == false)
                    {
                        continue;
                    }
                }

                didShow = CheckIfLocationWasServed(location, service);
                if (didShow)
                {
                    break;
                }
            }

            return didShow;
        }

        public static void StopAdvertisementTimerForAllServices()
        {
            foreach (AdService service in AdvertisementHelper.RegisteredServices)
            {
                service.Listener.StopAdvertisementTimer();
            }
        }

        private static bool CheckIfLocationWasServed(string location, AdService service)
        {
            // LocationsServed is filled by SendServiceStatus on AD_DISPLAYED, so this is true only
            // for locations that reached the displayed state.
            if (service.Listener.AdInfo.LocationsServed.Contains(location))
            {
                return true;
            }

            return false;
        }
    }
}
