using System;
using System.Collections.Generic;
using System.Linq;
using Landano.Advertisements.Configurations;
using Landano.Advertisements.Services;
using Landano.Advertisements.Utilities;
using TelraTia.Configurations;
using UnityEngine;

namespace Landano.Advertisements
{
	/// <summary>
	/// The game's front for its ad services. The wrappers register here as they load; once the
	/// helper is initialized it asks them for ads, in the order of the configuration's
	/// ListOfAdServices (PriorityType CYCLE rotates the first one asked), moving on to the next
	/// service when one shows nothing.
	/// </summary>
	public static class AdvertisementHelper
	{
		private const string LAST_CACHE_STATUS_CHECK_KEY = "ADVERTISEMENT_LAST_CACHE_STATUS_CHECK";
		private const string BIRTH_YEAR_KEY = "BIRTHYEAR";
		private const string PASSED_ADVERTISEMENT_AGEGATE_KEY = "PASSED_ADVERTISEMENT_AGEGATE";

		private static AdvertisementHelperConfiguration m_Configuration;
		private static readonly List<AdService> m_Services = new List<AdService>();
		private static readonly Queue<KeyValuePair<AdService, Action>> m_PendingCacheStatusChecks = new Queue<KeyValuePair<AdService, Action>>();
		private static readonly Dictionary<string, int> m_LocationAttempts = new Dictionary<string, int>();
		private static int m_CurrentServiceIndex;
		private static AdService m_CacheStatusCheckService;
		private static bool m_IsReady;
		private static bool m_IsUnderage;

		/// <summary>
		/// Set by the game: whether the player has finished the free part of the game, before which
		/// a service whose configuration says so shows no ads.
		/// </summary>
		public static Func<bool> IsFreeLoopCompleted { get; set; }

		public static bool Initialized { get; private set; }

		public static AdvertisementHelperConfiguration Configuration
		{
			get
			{
				if (m_Configuration == null)
				{
					m_Configuration = DynamicConfiguration.Create<AdvertisementHelperConfiguration>();
					m_Configuration.Load();
				}
				return m_Configuration;
			}
		}

		public static IEnumerable<AdService> RegisteredServices
		{
			get { return m_Services; }
		}

		/// <summary>
		/// The service being asked for an ad, or whose cache status is being checked.
		/// </summary>
		public static AdService CurrentProcessingAdService
		{
			get { return m_Services.Count > 0 ? m_Services[m_CurrentServiceIndex] : null; }
		}

		public static AdService LastSuccessfullAdService { get; private set; }

		public static string LastServedService { get; set; }

		public static string SecondaryAdService { get; set; }

		public static string LocationBeingShown { get; private set; }

		public static double LastShownTime { get; private set; }

		public static double LastCacheStatusCheck { get; private set; }

		public static AdConfig.AdType CurrentAdType { get; set; }

		public static bool IsAttemptingToShowAd { get; private set; }

		public static bool IsRewardPreloaded
		{
			get
			{
				return m_Services.Any(service => service.Advertisement.Configuration != null && service.Advertisement.Configuration.Locations.Any(ad =>
					ad.Enabled && ad.AdType() == AdConfig.AdType.Reward && service.Advertisement.IsRewardAdLoaded(ad.Id)));
			}
		}

		public static void Initialize()
		{
			if (Initialized)
			{
				return;
			}

			double lastCheck;
			double.TryParse(SaveManager.Instance.Load(LAST_CACHE_STATUS_CHECK_KEY, string.Empty), out lastCheck);
			LastCacheStatusCheck = lastCheck;
			UpdateUnderageStatus();
			Initialized = true;
			InitializeServices();
		}

		/// <summary>
		/// Starts every registered wrapper; a wrapper whose configuration has not arrived yet starts
		/// when it does.
		/// </summary>
		public static void InitializeServices()
		{
			foreach (AdService service in m_Services.ToList())
			{
				service.Advertisement.Initialize();
			}
		}

		public static bool CanRegisterService(string moduleKey)
		{
			return GetAdServiceFromName(moduleKey) == null && Configuration.AdServices.Contains(moduleKey.ToUpper());
		}

		public static void RegisterAdvertisement(AdWrapper wrapper, string moduleKey)
		{
			var service = new AdService(moduleKey, wrapper, new AdStatusListener(moduleKey), Configuration.AdServices.IndexOf(moduleKey.ToUpper()));
			service.Listener.OnAdStatusReceived += OnAdStatusReceived;
			m_Services.Add(service);
			m_Services.Sort((a, b) => a.Priority.CompareTo(b.Priority));
		}

		public static AdService GetAdServiceFromName(string serviceName)
		{
			return m_Services.Find(service => string.Equals(service.ServiceName, serviceName, StringComparison.OrdinalIgnoreCase));
		}

		public static T GetAdWrapper<T>() where T : AdWrapper
		{
			return m_Services.Select(service => service.Advertisement).OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// With PriorityType CYCLE the next ad request starts with the next service.
		/// </summary>
		public static void MoveToNextService()
		{
			if (m_Services.Count > 0 && Configuration.AdPriorityType == AdvertisementHelperConfiguration.PriorityType.CYCLE)
			{
				m_CurrentServiceIndex = (m_CurrentServiceIndex + 1) % m_Services.Count;
			}
		}

		public static void ShowInterstitial(string location)
		{
			ShowAdvertisement(location, AdRewardInfo.DEFAULT_REWARD_VALUE, string.Empty);
		}

		/// <summary>
		/// Asks the services in turn until one shows an ad at the location; each request counts as
		/// one attempt for the services' frequency check.
		/// </summary>
		public static void ShowAdvertisement(string location, float reward, string locationPrefix)
		{
			if (!CanAttempt(location))
			{
				OnAdvertisementFinished(location, false);
				return;
			}

			int attempt = GetAttempts(location);
			m_LocationAttempts[location] = attempt + 1;
			IsAttemptingToShowAd = true;
			LocationBeingShown = location;
			RequestFromServices(0, ServiceOrder(), (wrapper, callback) => wrapper.ShowInterstitial(location, locationPrefix, reward, attempt, callback),
				shown => OnAdvertisementFinished(location, shown));
		}

		/// <summary>
		/// A service whose ad is already cached answers at once: it reports the cache success then,
		/// as a service that caches one reports it when it arrives.
		/// </summary>
		public static void PreloadAdvertisement(string location)
		{
			if (CanAttempt(location))
			{
				int attempt = GetAttempts(location);
				bool isRequesting = true;
				RequestFromServices(0, ServiceOrder(), (wrapper, callback) => wrapper.PreLoadAdvertisement(location, string.Empty, attempt, callback), cached =>
				{
					if (cached && isRequesting)
					{
						CurrentProcessingAdService.Listener.SendServiceStatus(AdStatusListener.eAdvertisementServiceStatus.AD_CACHE_SUCCESS);
					}
				});
				isRequesting = false;
			}
		}

		public static bool CanShowAdvertisement(string location)
		{
			return m_IsReady && CanAttempt(location) && m_Services.Any(service => service.Advertisement.Initialized &&
				service.Advertisement.CanShowInterstitial(location, string.Empty, GetAttempts(location)) == AdWrapper.eShowInterstitialResult.SUCCESS);
		}

		/// <summary>
		/// A telemetry event shows an interstitial at the location of its name when the
		/// configuration lists it in ListOfEnabledTelemetryLocations.
		/// </summary>
		public static void ShowTelemetryInterstitial(string eventName, string source)
		{
			if (!Initialized || IsAttemptingToShowAd || Configuration.ListOfEnabledTelemetryLocations == null || !Configuration.ListOfEnabledTelemetryLocations.Contains(eventName))
			{
				return;
			}

			Debug.Log(string.Format("AdvertisementHelper: {0} event {1} asks for an interstitial", source, eventName));
			ShowInterstitial(eventName);
		}

		public static int IntroAdvertisementTimeOutTime()
		{
			return Configuration.IntroAdvertisementTimeOutTime;
		}

		public static bool IsPaidUser()
		{
			return AdStoreInfo.IsPaidUser();
		}

		public static bool CanToggleAdvertisement()
		{
			return m_Services.Any(service => service.Advertisement.Configuration != null && service.Advertisement.Configuration.UseAdvertisementButton);
		}

		public static bool ShouldShowStoreBanner()
		{
			return Configuration.RemoveStoreAdvertisementText;
		}

		/// <summary>
		/// The warning shows while enabled; with AdvertisementWarningShowOnce only until it has been
		/// answered.
		/// </summary>
		public static bool ShouldShowAdvertisementWarning()
		{
			return Configuration.AdvertisementWarningEnabled &&
				!(Configuration.AdvertisementWarningShowOnce && SaveManager.Instance.ContainsKey(PASSED_ADVERTISEMENT_AGEGATE_KEY));
		}

		/// <summary>
		/// A saved birth year younger than AdulthoodAge marks the player underage; with
		/// RemoveAdvertisementOnAgeGateFail an underage player gets no ads.
		/// </summary>
		public static void UpdateUnderageStatus()
		{
			int birthYear = SaveManager.Instance.Load(BIRTH_YEAR_KEY, 0);
			m_IsUnderage = birthYear > 0 && DateTime.Now.Year - birthYear < Configuration.AdulthoodAge;
		}

		public static void AdRewardResult(AdRewardInfo.eRewardResult result)
		{
			AdWrapper wrapper = CurrentProcessingAdService != null ? CurrentProcessingAdService.Advertisement : null;
			float amount = wrapper != null && wrapper.AdRewardInfo != null ? wrapper.AdRewardInfo.Amount : AdRewardInfo.DEFAULT_REWARD_VALUE;
			Debug.Log(string.Format("AdvertisementHelper: reward {0} ({1}) at {2}", result, amount, LocationBeingShown));
		}

		/// <summary>
		/// A service that has started its SDK makes the helper ready to show ads.
		/// </summary>
		public static void UpdateReadyStatus()
		{
			m_IsReady = true;
		}

		/// <summary>
		/// The services' cache checks run one after the other, each as the processing service.
		/// </summary>
		public static void AddServiceToCacheStatusCheck(string moduleKey, Action checkCacheStatus)
		{
			AdService service = GetAdServiceFromName(moduleKey);
			if (service != null)
			{
				m_PendingCacheStatusChecks.Enqueue(new KeyValuePair<AdService, Action>(service, checkCacheStatus));
				if (m_CacheStatusCheckService == null)
				{
					StartNextCacheStatusCheck();
				}
			}
		}

		/// <summary>
		/// The result of one service's cache check; the next check starts.
		/// </summary>
		public static void UpdateCacheStatus(bool isCached)
		{
			LastCacheStatusCheck = AdUtils.GetUnixTimestamp();
			SaveManager.Instance.Save(LAST_CACHE_STATUS_CHECK_KEY, LastCacheStatusCheck.ToString(System.Globalization.CultureInfo.InvariantCulture));
			if (m_CacheStatusCheckService != null)
			{
				Debug.Log(string.Format("AdvertisementHelper: {0} cache status {1}", m_CacheStatusCheckService.ServiceName, isCached ? "ready" : "not ready"));
			}
			StartNextCacheStatusCheck();
		}

		private static void StartNextCacheStatusCheck()
		{
			m_CacheStatusCheckService = null;
			if (m_PendingCacheStatusChecks.Count > 0)
			{
				KeyValuePair<AdService, Action> check = m_PendingCacheStatusChecks.Dequeue();
				m_CacheStatusCheckService = check.Key;
				m_CurrentServiceIndex = m_Services.IndexOf(check.Key);
				check.Value();
			}
		}

		private static bool CanAttempt(string location)
		{
			return Initialized && Configuration.Enabled && !IsAttemptingToShowAd &&
				(Configuration.ListOfDisabledLocations == null || !Configuration.ListOfDisabledLocations.Contains(location)) &&
				!(Configuration.RemoveAdvertisementOnAgeGateFail && (m_IsUnderage || !SaveManager.Instance.Load(PASSED_ADVERTISEMENT_AGEGATE_KEY, true)));
		}

		private static int GetAttempts(string location)
		{
			int attempts;
			m_LocationAttempts.TryGetValue(location, out attempts);
			return attempts;
		}

		private static List<int> ServiceOrder()
		{
			int first = Configuration.AdPriorityType == AdvertisementHelperConfiguration.PriorityType.CYCLE ? m_CurrentServiceIndex : 0;
			return Enumerable.Range(0, m_Services.Count).Select(i => (first + i) % m_Services.Count)
				.Where(i => m_Services[i].Advertisement.Initialized).ToList();
		}

		private static void RequestFromServices(int step, List<int> order, Action<AdWrapper, Action<bool>> request, Action<bool> onDone)
		{
			if (step >= order.Count)
			{
				if (onDone != null)
				{
					onDone(false);
				}
				return;
			}

			m_CurrentServiceIndex = order[step];
			request(m_Services[order[step]].Advertisement, success =>
			{
				if (success)
				{
					if (onDone != null)
					{
						onDone(true);
					}
				}
				else
				{
					RequestFromServices(step + 1, order, request, onDone);
				}
			});
		}

		private static void OnAdvertisementFinished(string location, bool shown)
		{
			IsAttemptingToShowAd = false;
			Debug.Log(string.Format("AdvertisementHelper: {0} at {1}", shown ? "ad shown" : "no ad shown", location));
		}

		private static void OnAdStatusReceived(AdStatusListener listener)
		{
			switch (listener.Status)
			{
				case AdStatusListener.eAdvertisementServiceStatus.AD_DISPLAYED:
					LastShownTime = listener.AdInfo.LastShownTime;
					LastSuccessfullAdService = GetAdServiceFromName(listener.AdInfo.ServiceName);
					break;
				case AdStatusListener.eAdvertisementServiceStatus.AD_DISMISSED:
					LastServedService = listener.AdInfo.ServiceName;
					break;
			}
		}
	}
}
