using System;
using System.Collections.Generic;
using System.Linq;
using Landano.Advertisements.Configurations;
using Landano.Advertisements.Services;
using Landano.Advertisements.Utilities;
using TelraTia;
using TelraTia.Configurations;
using TelraTia.Extensions;
using TelraTia.Settings.Configurations;
using UnityEngine;

namespace Landano.Advertisements
{
	public class AdWrapper
	{
		public enum eCacheStatus
		{
			UNKNOWN,
			SUCCESS,
			FAILED
		} 
		
		#region DEFINES AND DECLARATIONS

		#region INNER TYPES

		#endregion
		
			#region VARIABLES & PROPERTIES
			/// <summary>
			/// Stored as a double to keep the hours-since-last-check division in floating point.
			/// </summary>
			private const double SECONDS_IN_A_HOUR = 3600f;
			private const string DEFAULT_PLACEMENT_ID = "default_id";
			
			protected AdWrapperConfiguration m_Configuration = null;
			public AdWrapperConfiguration Configuration
			{
				get { return m_Configuration; }
			}
			
			protected double m_LastInterstitialTime;
			protected Dictionary<AdConfig.AdEntry, eCacheStatus> m_CacheMap = new();//<-- Universal Key Value pairs for caching
			
			protected string FIRST_LAUNCH_KEY = string.Empty; //intialized in OnWrapperLoaded, defines a key useful for knowing if app just launched first time
			protected string PROMO_POPUP_KEY = string.Empty; //initialized in OnWrapperLoaded, defines a key useful for tracking whether promo popup was shown

			protected string m_ModuleKey = "AdWrapper";
			protected Dictionary<string, double> m_LocationTimer = new Dictionary<string, double>();
			protected bool m_IsFirstLaunch = true;
	
			protected bool m_IsInitialized = false;
			protected bool m_IsAdFeaturesIntialized = false;
			protected bool m_IsUpdatedFromServer = false;
			
			protected AdHandler m_CurrentAdHandler;
			protected AdHandler CurrentInstance
			{
				get
				{
					// CreateInstance does nothing in the base class, so this returns null unless a
					// subclass sets the handler.
					CreateInstance();
					return m_CurrentAdHandler;
				}
			}
			
			private AdRewardInfo m_RewardInfo;
			public AdRewardInfo AdRewardInfo
			{
				get { return m_RewardInfo; }
			}

			public bool Initialized => m_IsInitialized;
		#endregion
		#region SHOW INTERSTITIAL ENUMS
		
		[Flags]
		public enum eShowInterstitialResult {
			SUCCESS							= 0,

			ADVERTISEMENT_DISABLED          = 0x001,
			INTERNET_UNREACHABLE   			= 0x002,
			FIRST_LAUNCH_CHECK_FAILED		= 0x004,
			SHOW_BEFORE_FREE_LOOP_FAILED	= 0x008,	
			NO_ADS_IN_LOCATION_ENABLED		= 0x010,
			LOCATION_PREFIX_UNDEFINED		= 0x020,
			PROMO_TOGGLE_DISABLED			= 0x040,
			GLOBAL_TIMER_FAILED				= 0x080,
			FREQUENCY_CHECK_FAILED			= 0x100,
			AD_TIMER_FAILED					= 0x200,
			REQUIRED_KEY_CHECK_FAILED		= 0x400,
			CONDITIONAL_LOCATION_SHOWN      = 0x800,
			AD_SERVICE_TIMER_FAILED		    = 0x1000,
		}

		#endregion

		#endregion

		#region PUBLIC METHODS

		/// <summary>
		/// Returns true if wrapper is initialized
		/// </summary>
		public static bool IsInitialized<T>() where T : AdWrapper
		{
			//present only for backwards compatibility.
			//Use property AdWrapper.Initialized
			AdWrapper wrapper = AdvertisementHelper.GetAdWrapper<T>();
			bool result = false;
			if (wrapper != null)
			{
				result = wrapper.m_IsInitialized;
			}

			return result;
		}
		
		/// <summary>
		/// Initializes the wrapper.
		/// </summary>
		public virtual void Initialize()
		{
			// Does nothing until the server response has arrived, so an early call is ignored and
			// must be repeated once OnResponseReceivedFromServer has run.
			if (m_IsInitialized == true || !m_IsUpdatedFromServer)
			{
				return;
			}

			LandanoInternetReachability.Instance.RegisterCallback(OnInternetStatusChanged);
			
			m_IsInitialized = true;
		}
		
		/// <summary>
		/// Method to preload an ad to required location.
		/// We check request and preload each ad in ads configuration with location match(null passed if location has no check)
		/// The callback will let the caller know if request was cached or not.
		/// </summary>
		/// <param name="location">Location.</param>
		/// <param name="locationPrefix">Prefix to use just before the Location, or empty string if none.</param>
		/// <param name="frequency">attempt frequency.</param>
		/// <param name="callback">Callback.</param>
		public void PreLoadAdvertisement(string location, string locationPrefix, int frequency = 0, Action<bool> callback = null)
		{
			bool reward = true;
			
			if (m_Configuration.Enabled == false)
			{
				callback.SafeInvoke(false);
				return;
			}
			
			if (LandanoInternetReachability.Instance.IsInternetReachable == false)
			{
				callback.SafeInvoke(false);
				return;
			}

			List<AdConfig.AdEntry> listOfAds = new List<AdConfig.AdEntry>();
			eShowInterstitialResult result = CanShowInterstitial(location, locationPrefix, ref listOfAds, frequency);
			if(result != eShowInterstitialResult.SUCCESS)
			{
				//did not meet criteria to move ahead and actually try to load ads
				callback.SafeInvoke(false);
				return;
			}

			var sortedAds = listOfAds.OrderBy(ad => ad.Priority);
			
			//if ads are already loaded
			var adLoadCheckResult = CheckAdLoadStatus(sortedAds);
			// A bool? compared with a bool is true only when the result holds true, so this passes
			// only if some matching ad is already loaded. Null (no Reward, Interstitial or Video
			// entry) and false both fall through to a fresh preload.
			if(adLoadCheckResult == reward && adLoadCheckResult != null)
			{
				callback.SafeInvoke(true);
				return;
			}
			
			if (AdvertisementHelper.IsRewardPreloaded)
			{
			}

			HandlePreLoadRewardVideos(sortedAds, callback);
		}

		/// <summary>
		/// Method to display interstitial to show.
		/// We check request and preload each ad in ads configuration with location match(null passed if location has no check)
		/// if found we send the event for showing the ad.
		/// Callback lets the caller know if request to show ad went to any of the ad services.
		/// </summary>
		/// <param name="location">Location.</param>
		/// <param name="locationPrefix">Prefix to use just before the Location, or empty string if none.</param>
		/// <param name="reward">Reward to give if any</param>
		/// <param name="frequency">attempt frequency.</param>
		/// <param name="callback">Callback.</param>
		public virtual void ShowInterstitial(string location, string locationPrefix, float reward = 0f, int frequency = 0, Action<bool> callback = null)
		{
			List<AdConfig.AdEntry> listOfAds = new List<AdConfig.AdEntry>();

			string debugLog = $"{m_ModuleKey} : ";
			eShowInterstitialResult result = CanShowInterstitial(location, locationPrefix, ref listOfAds, frequency);
			if ((result & eShowInterstitialResult.ADVERTISEMENT_DISABLED) != 0)
			{
				debugLog += "\nDisabled";
			}

			if ((result & eShowInterstitialResult.INTERNET_UNREACHABLE) != 0)
			{
				debugLog += "\nInternet not Reachable";
			}

			if ((result & eShowInterstitialResult.FIRST_LAUNCH_CHECK_FAILED) != 0)
			{
				debugLog += $"\nLocation {location} failed not first launch";
			}

			if ((result & eShowInterstitialResult.SHOW_BEFORE_FREE_LOOP_FAILED) != 0)
			{
				debugLog += $"\nLocation {location} failed free loop not completed";
			}

			if ((result & eShowInterstitialResult.NO_ADS_IN_LOCATION_ENABLED) != 0)
			{
				debugLog += $"\nLocation {location} does not have any Ads Enabled";
			}

			if ((result & eShowInterstitialResult.LOCATION_PREFIX_UNDEFINED) != 0)
			{
				debugLog += $"\nLocation {location} exists but does not have the Location Prefix {locationPrefix} defined";
			}

			if ((result & eShowInterstitialResult.PROMO_TOGGLE_DISABLED) != 0)
			{
				debugLog += $"\nLocation {location} exists but Advertisements are disabled by PROMO_TOGGLE and Location is not Whitelisted (add isWhitelisted = true to location config see: AdConfig)";
			}

			if ((result & eShowInterstitialResult.GLOBAL_TIMER_FAILED) != 0)
			{
				debugLog += $"\nLocation {location} failed Global Timer Check (LastInterstitialTime time is < InterstitialsTimeInterval.";
			}

			if ((result & eShowInterstitialResult.FREQUENCY_CHECK_FAILED) != 0)
			{
				debugLog += $"\nLocation {location} failed Frequency check";
			}

			if ((result & eShowInterstitialResult.AD_SERVICE_TIMER_FAILED) != 0)
			{
				debugLog += $"\nLocation {location} failed Ad Service Timer Check";
			}
			
			if ((result & eShowInterstitialResult.AD_TIMER_FAILED) != 0)
			{
				debugLog += $"\nLocation {location} failed Ad Timer Check (TIMED_LOCATIONS contains Locations, time is < SecondsBetweenInterstitial.";
			}

			if ((result & eShowInterstitialResult.REQUIRED_KEY_CHECK_FAILED) != 0)
			{
				debugLog += $"\nLocation {location} failed Required Keys check.";
			}

			if (result.Equals(eShowInterstitialResult.SUCCESS))
			{
				var sortedAds = listOfAds.OrderBy(ad => ad.Priority);
				if (m_RewardInfo == null)
				{
					m_RewardInfo = new AdRewardInfo();
				}

				m_RewardInfo.Amount = reward;
				
				// Runs before the load check, so the rotation advances even when the show then
				// fails on an expired cache.
				AdvertisementHelper.MoveToNextService();

				var tt = CheckAdLoadStatus(sortedAds);
				// Only an explicit false reaches this branch. A null result, meaning no entry of a
				// known ad type, falls through to HandleAd.
				if (tt == false)
				{
					//ad cache problem. Fire telemetry before refreshing cache.
					foreach (AdConfig.AdEntry ad in sortedAds)
					{
						// One ADREQUESTED event tagged AD_CACHE_EXPIRED is logged per candidate ad
						// before the preload, and the show request reports false to the caller.
						var adDict = Landano.Advertisements.Telemetry.AdvertisementTelemetry.GetTelemetryEvent(new Landano.Advertisements.Telemetry.AdTelemetryData("ADREQUESTED",
							ad, m_ModuleKey.ToUpper(), true));
						adDict.AddParameter("error_code", "AD_CACHE_EXPIRED");
						Landano.Advertisements.Telemetry.AdvertisementTelemetry.LogEvent(adDict);
					}
					HandlePreLoadRewardVideos(sortedAds);
					callback.SafeInvoke(false);
					return;
				}
				HandleAd(sortedAds, callback);

			}
			else
			{
				callback.SafeInvoke(false);
			}
		}
		
		public virtual bool IsRewardAdLoaded(string adUnit)
		{
			return false;
		}
		
		public virtual bool IsInterstitialLoaded(string adUnit)
		{
			return false;
		}
		
		public virtual bool IsVideoAdLoaded(string id)
		{
			return false;
		}

		/// <summary>
		/// Returns true if ad can be shown on any service for this location
		/// </summary>
		/// <param name="location">Location.</param>
		/// <param name="locationPrefix">Prefix to use just before the Location, or empty string if none.</param>
		/// <param name="frequency">attempt frequency.</param>
		public virtual eShowInterstitialResult CanShowInterstitial(string location, string locationPrefix, int frequency = 0)
		{
			var ListOfAds = new List<AdConfig.AdEntry>();
			return CanShowInterstitial(location, locationPrefix, ref ListOfAds, frequency);
		}

		/// <summary>
		/// Returns true if ad can be shown on any service for this location
		/// </summary>
		/// <param name="location">Location.</param>
		/// <param name="locationPrefix">Prefix to use just before the Location, or empty string if none.</param>
		/// <param name="frequency">attempt frequency.</param>
		public virtual eShowInterstitialResult CanShowInterstitial(string location, string locationPrefix, ref List<AdConfig.AdEntry> ListOfAds, int frequency = 0)
		{
			// This replaces whatever list the caller passed in, and LocationRules narrows it
			// further. On SUCCESS it holds only the ads that passed every filter.
			ListOfAds = m_Configuration.Locations.Where(ad => ad.Location == location && ad.Enabled).ToList();
			eShowInterstitialResult result = eShowInterstitialResult.SUCCESS;
			
			// Service failures are OR-ed together so all causes can be reported. LocationRules
			// still runs and still filters the list even after a service failure.
			result = ServiceRules(result);
			result = LocationRules(result, location, locationPrefix, ref ListOfAds, frequency);

			return result;
		}

		/// <summary>
		/// Returns true if services uses Ads SDK
		/// </summary>
		public virtual bool IsAdsSDK()
		{
			return true;
		}

		public virtual void LoadAdIdsForCache()
		{
			//keep track of ads in cache
			
			for(var i = 0; i < Configuration.Locations.Length; i++)
			{
				var adEntry = Configuration.Locations[i];
				// Dictionary.Add throws on a duplicate key, so a second call without clearing the
				// map fails.
				m_CacheMap.Add(adEntry, eCacheStatus.UNKNOWN);
			}
		}

		#endregion

		#region PROTECTED METHODS

		protected virtual void CreateInstance()
		{
		}

		public virtual void RefreshCache()
		{
			//let's filter, remove all the classes that have more than one items
			var allLocations = m_CacheMap.Keys.GroupBy(x => x.Id)
				.SelectMany(x => x.Skip(1)).ToList();

			foreach (var element in allLocations)
			{
				//now we make sure we have the correct type
				var firstWithSameId = m_CacheMap.Keys.FirstOrDefault(t => t.Id == element.Id);
				if (firstWithSameId.Type == element.Type)
				{
					//only remove for repeating IDs if they are the same type
					m_CacheMap.Remove(element);
				}
			}
			
			// A fresh handler is created first, and the callback is attached to that same
			// handler, which then runs the preload.
			CleanHandlerInstance();
			CurrentInstance.RefreshCacheCallback += OnCacheRefreshCompleted;

			CurrentInstance.ManagePreloadRewardVideo(m_CacheMap.Keys.OrderBy(a => a.Priority), null);

		}

		private void OnCacheRefreshCompleted(AdConfig.AdEntry entry, eCacheStatus status)
		{
			m_CacheMap[entry] = status;
		}

		/// <summary>
		/// Destroys the instance so that new instance can be created for handling ad call.
		/// </summary>
		public void CleanHandlerInstance()
		{
			m_CurrentAdHandler = null;
		}
		
		/// <summary>
		/// Method that gets invoked after the wrapper is loaded. Wrapper will set the configuratio file for this advertisement here
		/// </summary>
		protected virtual void OnWrapperLoaded()
		{
			// Keys are built from the module key, so each registered service keeps its own
			// first-launch and promo state. The key must be set before OnWrapperLoaded runs.
			FIRST_LAUNCH_KEY = m_ModuleKey + "_FirstLaunch";
			PROMO_POPUP_KEY = m_ModuleKey + "_PromoPopup";

			// Reads the stored value defaulting to true, then immediately stores false. Only the
			// first session after install sees m_IsFirstLaunch set to true.
			m_IsFirstLaunch = SaveManager.Instance.Load(FIRST_LAUNCH_KEY, true);
			SaveManager.Instance.Save(FIRST_LAUNCH_KEY, false);
		}
		
		#region SHOW INTERSTITIAL HELPERS

		/// <summary>
		/// Determines whether or not the service is eligible to show an Ad.
		/// @return SUCCESS if no error, or the error combination that causes an inability to display ad.
		/// </summary>
		protected virtual eShowInterstitialResult ServiceRules(eShowInterstitialResult previousResult)
		{
			if (m_Configuration.Enabled == false)
			{
				previousResult |= eShowInterstitialResult.ADVERTISEMENT_DISABLED;
			}

			if (LandanoInternetReachability.Instance.IsInternetReachable == false)
			{
				previousResult |= eShowInterstitialResult.INTERNET_UNREACHABLE;
			}
			
			if (m_IsFirstLaunch && m_Configuration.InterstitialsFirstRun == false)
			{
				previousResult |= eShowInterstitialResult.FIRST_LAUNCH_CHECK_FAILED;
			}

			if (m_Configuration.ShowAdsBeforeFreeLoop == false && AdvertisementHelper.IsFreeLoopCompleted() == false)
			{
				previousResult |= eShowInterstitialResult.SHOW_BEFORE_FREE_LOOP_FAILED;
			}

			// The global gap is measured from the last ad shown by any service. The check below
			// uses only the service currently processing and this wrapper's own interval.
			if (AdUtils.GetSecondsSinceDisplayed(AdvertisementHelper.LastShownTime) < AdvertisementHelper.Configuration.SecondsBetweenInterstitials)
			{
				previousResult |= eShowInterstitialResult.GLOBAL_TIMER_FAILED;
			}

			if (AdvertisementHelper.CurrentProcessingAdService != null)
			{
				if (AdUtils.GetSecondsSinceDisplayed(AdvertisementHelper.CurrentProcessingAdService.Listener.AdInfo.LastShownTime) < m_Configuration.InterstitialsTimeInterval)
				{
					previousResult |= eShowInterstitialResult.AD_SERVICE_TIMER_FAILED;
				}
			}

			return previousResult;
		}

		/// <summary>
		/// Determines whether or not a location is eligible to show an Ad, filtering the list of ads.
		/// @return SUCCESS if no error, or the error combination that causes an inability to display ad.
		/// </summary>
		protected virtual eShowInterstitialResult LocationRules(eShowInterstitialResult previousResult,
			string location, string locationPrefix, ref List<AdConfig.AdEntry> ListOfAds, int frequency = 0)
		{
			//if happens this early that means we were not able to find an Advertisement for this location, so quit early
			if (ListOfAds.Count == 0)
			{
				previousResult |= eShowInterstitialResult.NO_ADS_IN_LOCATION_ENABLED;
				return previousResult;
			}

			//if non empty prefix, make sure the prefix matches or is empty string in ad config
			if (locationPrefix != string.Empty)
			{
				ListOfAds = ListOfAds.Where(ad => ad.LocationPrefix == string.Empty || ad.LocationPrefix == locationPrefix).ToList();
				if(ListOfAds.Count == 0)
				{
					previousResult |= eShowInterstitialResult.LOCATION_PREFIX_UNDEFINED;
					return previousResult;
				}
			}

			// When the user has turned advertisements off, only whitelisted ads survive.
			if (UserPreferences.AdvertisementsEnabled == false)
			{
				ListOfAds = ListOfAds.Where(ad => ad.IsWhiteListed).ToList();
				if (ListOfAds.Count == 0)
				{
					previousResult |= eShowInterstitialResult.PROMO_TOGGLE_DISABLED;
					return previousResult;
				}
			}

			//Conditional checks (suppress locations being shown)

			foreach (AdvertisementAdConfig.ConditionalRule Element in AdvertisementHelper.Configuration.ConditionalLocations)
			{
				// A rule with no listed services applies to every service. Its location history
				// check is then made with that empty service list.
				if (Element.ServicesToCheck.Length == 0 || Element.ServicesToCheck.Contains(m_ModuleKey))
				{
					bool LocationShown = false;
					foreach (string checkableLocationName in Element.LocationsCheckedForCondition)
					{
						if (AdvertisementStatusHandler.DidShowAdAtLocation(checkableLocationName, Element.ServicesToCheck.ToList()))
						{
							LocationShown = true;
							break;
						}
					}

					// Compared against the location currently being shown globally, not the
					// location argument. A triggered rule keeps only whitelisted ads.
					if (LocationShown && Element.SkipDisplayForTheseLocations.Contains(AdvertisementHelper.LocationBeingShown))
					{
						ListOfAds = ListOfAds.Where(ad => ad.IsWhiteListed).ToList();
						if (ListOfAds.Count == 0)
						{
							previousResult |= eShowInterstitialResult.CONDITIONAL_LOCATION_SHOWN;
							return previousResult;
						}
					}
				}
			}
			
			ListOfAds = ListOfAds.Where(ad => FrequencyCheck(ad, frequency, location)).ToList();
			if (ListOfAds.Count == 0)
			{
				previousResult |= eShowInterstitialResult.FREQUENCY_CHECK_FAILED;
				return previousResult;
			}

			ListOfAds = ListOfAds.Where(TimerCheck).ToList();
			if (ListOfAds.Count == 0)
			{
				previousResult |= eShowInterstitialResult.AD_TIMER_FAILED;
				return previousResult;
			}

			ListOfAds = ListOfAds.Where(ad => ad.CheckRequiredKeys()).ToList();
			if (ListOfAds.Count == 0)
			{
				previousResult |= eShowInterstitialResult.REQUIRED_KEY_CHECK_FAILED;
			}
			
			return previousResult;
		}
		
		#endregion

		/// <summary>
		/// Gets or creates a dummy game object that is used to place the handler.
		/// This object is used to get coroutine
		/// </summary>
		protected AdHandler GetHandlerInstance<T>() where T : AdHandler
		{
			if (m_CurrentAdHandler == null)
			{
				// A new GameObject is created only when no handler is held. CleanHandlerInstance
				// drops the reference without destroying the old object.
				GameObject dummyObject = new GameObject(m_ModuleKey.ToUpper() + "AdHandler");
				m_CurrentAdHandler = dummyObject.AddComponent<T>();
			}

			return m_CurrentAdHandler;
		}

		protected virtual void CreateConfiguration()
		{
			if (m_Configuration == null)
			{
				m_Configuration = GetWrapperConfiguration() as AdWrapperConfiguration;
				if (m_Configuration != null)
				{
					// Removing the handler before adding it keeps a repeat call from subscribing
					// twice.
					m_Configuration.ServerResponseReceived -= OnResponseReceivedFromServer;
					m_Configuration.ServerResponseReceived += OnResponseReceivedFromServer;
					m_Configuration.Load();
				}
			}
		}

		protected virtual DynamicConfiguration GetWrapperConfiguration()
		{
			return null;
		}

		protected virtual void StartCacheStatusCheck(IOrderedEnumerable<AdConfig.AdEntry> adEntry, Action<bool> callback)
		{
			if (m_IsAdFeaturesIntialized == false)
			{
				AdvertisementHelper.UpdateCacheStatus(false);
			}

			CurrentInstance.ManagePreloadRewardVideo(adEntry, callback);
		}
		
		/// <summary>
		/// Preloads the given ads through a fresh handler instance.
		/// </summary>
		protected virtual void HandlePreLoadRewardVideos(IOrderedEnumerable<AdConfig.AdEntry> sortedAds, Action<bool> callback = null)
		{
			// The handler is dropped first so CurrentInstance hands back a fresh one for every
			// preload.
			CleanHandlerInstance();
			CurrentInstance.ManagePreloadRewardVideo(sortedAds, callback);
		}

		/// <summary>
		/// Handles the ad subsequent to the wrapper method being invoked, for example, ShowInterstitial.
		/// </summary>
		protected virtual void HandleAd(IOrderedEnumerable<AdConfig.AdEntry> sortedAds, Action<bool> callback)
		{
			CleanHandlerInstance();
			CurrentInstance.ManageAd(sortedAds, callback, m_Configuration.TestModeEnabled);
			
			// Timestamps are stamped for every candidate location right after the request is
			// handed to the handler, so TimerCheck throttles those locations from this point on.
			foreach (AdConfig.AdEntry Element in sortedAds)
			{
				if (m_Configuration.IgnoreTimeLocations == null || m_Configuration.IgnoreTimeLocations.Contains(Element.Location) == false)
				{
					if (m_LocationTimer.ContainsKey(Element.Location))
					{
						m_LocationTimer[Element.Location] = AdUtils.GetUnixTimestamp();
					}
					else
					{
						m_LocationTimer.Add(Element.Location, AdUtils.GetUnixTimestamp());
					}
				}
			}
		}

		protected virtual bool TimerCheck(AdConfig.AdEntry ad)
		{
			if (m_Configuration.IgnoreTimeLocations != null && m_Configuration.IgnoreTimeLocations.Contains(ad.Location) == false)
			{
				if (m_LocationTimer.ContainsKey(ad.Location))
				{
					// A location that has never been shown, or is listed in IgnoreTimeLocations,
					// passes. A null ignore list also passes everything.
					return (AdUtils.GetSecondsSinceDisplayed(m_LocationTimer[ad.Location]) >= ad.SecondsBetweenInterstitials);
				}
			}

			return true;
		}
		
		/// <summary>
		/// Returns null if no entry has a Reward, Interstitial or Video type, false if such entries
		/// exist but none is loaded, and true at the first loaded one in priority order.
		/// </summary>
		protected bool? CheckAdLoadStatus(IOrderedEnumerable<AdConfig.AdEntry> sortedAds)
		{
			bool? result = null;
			foreach (AdConfig.AdEntry element in sortedAds)
				if (element.AdType() == AdConfig.AdType.Reward)
				{
					//init to false for null check
					result = false;
					if (IsRewardAdLoaded(element.Id))
					{
						result = true;
						break;
					}
				}
				else if (element.AdType() == AdConfig.AdType.Interstitial)
				{
					result = false;
					if (IsInterstitialLoaded(element.Id))
					{
						result = true;
						break;
					}
				}
				else if (element.AdType() == AdConfig.AdType.Video)
				{
					//init to false for null check
					result = false;
					if (IsVideoAdLoaded(element.Id))
					{
						result = true;
						break;
					}
				}

			return result;
		}
		
		protected virtual bool FrequencyCheck(AdConfig.AdEntry ad, int attemptFrequency, string location)
		{
			int assignedFrequency;
			if (AdvertisementHelper.IsPaidUser())
			{
				assignedFrequency = ad.PaidFrequency;
			}
			else
			{
				assignedFrequency = ad.UnpaidFrequency;
			}

			// A frequency of zero never passes. Otherwise the attempt count must be a multiple of
			// it: with frequency 3, attempts 0, 3 and 6 pass and 4 fails. Paid users are checked
			// against PaidFrequency, all others against UnpaidFrequency.
			if (assignedFrequency != 0 && attemptFrequency % assignedFrequency == 0)
			{
				return true;
			}

			return false;
		}

		protected virtual void OnResponseReceivedFromServer(DynamicConfiguration configuration)
		{
			m_IsUpdatedFromServer = true;

			if (AdvertisementHelper.Initialized)
			{
				AdvertisementHelper.InitializeServices();
			}
		}

		protected void SetInitComplete()
		{
			if (m_Configuration.Enabled)
			{
				AdvertisementHelper.UpdateReadyStatus();
				AdvertisementHelper.AddServiceToCacheStatusCheck(m_ModuleKey, UpdateAdCacheStatus);
				LoadAdIdsForCache();
			}
		}

		protected static void RegisterService<T>(string moduleKey) where T : AdWrapper, new()
		{
			if (AdvertisementHelper.CanRegisterService(moduleKey))
			{
				// The order matters: the module key is set before OnWrapperLoaded builds its save
				// keys from it, and the configuration is created only after registration.
				T wrapper = new T();
				wrapper.m_ModuleKey = moduleKey;
				AdvertisementHelper.RegisterAdvertisement(wrapper, moduleKey);
				wrapper.OnWrapperLoaded();
				wrapper.CreateConfiguration();
			}
		}
		
		#endregion

		private void OnInternetStatusChanged(bool isReachable)
		{
			if (isReachable)
			{
				// Does nothing once a configuration exists, because CreateConfiguration only acts
				// while m_Configuration is null.
				CreateConfiguration();
			}
		}

		private void UpdateAdCacheStatus()
		{
			bool checkCacheStatus = false;
			
			if (AdvertisementHelper.Configuration.CheckCacheStatusEverySession == false)
			{
				if (AdvertisementHelper.Configuration.HourlyIntervalToCheckCacheStatus <= 0)
				{
					// When the every-session flag is off, a cache status update fires if the
					// hourly interval is zero or negative, or if fewer than that many hours have
					// passed since the last check. Example: interval 6 and last check 7200 seconds
					// ago gives 2 hours, which is under 6, so the update fires.
					checkCacheStatus = true;
				}
				else if((AdUtils.GetUnixTimestamp() - AdvertisementHelper.LastCacheStatusCheck) / SECONDS_IN_A_HOUR < AdvertisementHelper.Configuration.HourlyIntervalToCheckCacheStatus)
				{
					checkCacheStatus = true;
				}
			}

			if (checkCacheStatus)
			{
				AdvertisementHelper.UpdateCacheStatus(false);
			}
			else
			{
				// Keyed by placement Id, so a later entry with the same Id overwrites an earlier
				// one and each placement is checked once. Entries with a null or empty Id all
				// collapse onto the default key, leaving only the last of them.
				var adLocationMap = new Dictionary<string,AdConfig.AdEntry>();
				
				for (int i = 0; i < m_Configuration.Locations.Length; i++)
				{
					var id =  m_Configuration.Locations[i].Id; //<--- Here is where we map duplicate placements and location config
					if (string.IsNullOrEmpty(id))
					{
						// missing placement ids default to key avoid key conflict
						id = DEFAULT_PLACEMENT_ID; 
					}

					adLocationMap[id] = m_Configuration.Locations[i];
				}

				// The deduplicated entries are ordered by Location rather than Priority, and
				// completion is reported through AdvertisementHelper.UpdateCacheStatus.
				StartCacheStatusCheck(adLocationMap.Values.ToList().OrderBy(ad => ad.Location), AdvertisementHelper.UpdateCacheStatus);
			}
		}
	}
}
