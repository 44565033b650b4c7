/*
 * Registers Chartboost as an ad service under a module key, gives it a ChartboostAdHandler, and
 * starts the Chartboost SDK only when the configuration is enabled, has a primary ID and has been
 * updated from the server. Initialize first builds a GameObject holding the SDK and age gate
 * components, then initializes the SDK with the configured IDs and marks the wrapper ready when
 * the SDK's didInitialize reports success. Age gate requests go through a flow action that opens a
 * popup. A static event lets other code react when the gate is passed offline.
 */
using System;
using System.Collections.Generic;
using ChartboostSDK;
using UnityEngine;
using TelraTia.Configurations;
using TelraTia.Telemetry;
using Landano.Advertisements;
using Landano.Advertisements.Services;
using Landano.Advertisements.Configurations;
using Landano.Chartboost.Configurations;
using LandanoTeam.Scenes;

namespace Landano.Chartboost
{
    public class CBWrapper : AdWrapper
    {
        public const string CHARTBOOST_AGE_GATE_POPUP_VIEW = "CHARTBOOST_AGE_GATE_POPUP";

        private const string FLOW_ACTION_GO_TO_CHARTBOOST_AGE_GATE_POPUP = "GO_TO_CHARTBOOST_AGE_GATE_POPUP";

        private const string MODULE_KEY = "CHARTBOOST";

        /// <summary>
        /// Static and shared by all wrapper instances. It holds the SDK and age gate components,
        /// its name is handed to the SDK, and it is passed to the age gate popup.
        /// </summary>
        static GameObject m_ChartboostInstance;

        /// <summary>
        /// Forwards the handler's static flag so the age gate component can read it without a
        /// handler reference.
        /// </summary>
        public static bool HasDisplayedNonRewardedAd
        {
            get { return ChartboostAdHandler.HasDisplayedNonRewardedAd; }
        }

        /// <summary>
        /// Triggered when the age gate is passed while there is no internet; used when 
        /// a popup is needed when there is no internet after the age gate popup.
        /// </summary>
        public static event Action HasNoInternet;
        
        /// <summary>
        /// The handler is assigned before base.CreateInstance runs.
        /// </summary>
        protected override void CreateInstance()
        {
            m_CurrentAdHandler = GetHandlerInstance<ChartboostAdHandler>();

            base.CreateInstance();
        }

        protected override DynamicConfiguration GetWrapperConfiguration()
        {
            return DynamicConfiguration.Create<ChartboostConfiguration>();
        }

        public static void Load()
        {
            RegisterService<CBWrapper>(MODULE_KEY);
        }

        /// <summary>
        /// True as soon as any configured location has the reward type, compared by enum name as a
        /// string. For example, locations [Interstitial, Reward] return true at the second entry. A
        /// null configuration or location list gives false.
        /// </summary>
        public override bool IsAdsSDK()
        {
            bool iaa = false;
            
            if (Configuration != null && Configuration.Locations != null){
                AdConfig.AdEntry[] adData = Configuration.Locations;
				
                for(int i = 0; i < adData.Length ; i++){

                    if(adData[i].Type.Equals(AdConfig.AdType.Reward.ToString())){
                        return true;
                    }
                }
            }

            return iaa;
        
        }

        /// <summary>
        /// The ad unit name becomes a CBLocation, and the answer comes straight from the SDK's
        /// cache state.
        /// </summary>
        public override bool IsRewardAdLoaded(string adUnit)
        {
            CBLocation location = CBLocation.locationFromName(adUnit);
            return ChartboostSDK.Chartboost.hasRewardedVideo(location);
        }
        public override bool IsInterstitialLoaded(string adUnit)
        {
            CBLocation location = CBLocation.locationFromName(adUnit);
            return ChartboostSDK.Chartboost.hasInterstitial(location);
        }

        public override void Initialize()
        {
            base.Initialize();

            // The flag makes this setup run once. Later Initialize calls skip it even if the
            // configuration changes.
            if (!m_IsAdFeaturesIntialized &&
                m_Configuration.SDKPrimaryID != null &&
                m_Configuration.Enabled &&
                m_IsUpdatedFromServer)
            {
                m_IsAdFeaturesIntialized = true;
                // The GameObject must exist before SetUpMetricsAndVariables reads its name.
                InitializeChartboostValues();
                SetUpMetricsAndVariables();
                ChartboostSDK.Chartboost.didInitialize += OnSDKInitializeComplete;
            }
        }

        /// <summary>
        /// Raises HasNoInternet if anything has subscribed. The age gate calls this when the gate
        /// is passed while offline.
        /// </summary>
        public static void PopHasNoInternet()
        {
            if (HasNoInternet != null)
            {
                HasNoInternet();
            }
        }

        /// <summary>
        /// Asks FlowManager to open the Chartboost age gate popup additively, passing the location
        /// being shown, the Chartboost GameObject and the module key. If the flow action is not
        /// accepted, the SDK is told at once that the gate was not passed.
        /// </summary>
        public static void ShowAgeGate() {
            var parameters = new Dictionary<string, object>();
            parameters["LOCATION"] = AdvertisementHelper.LocationBeingShown;
            parameters["PARAMETER"] = m_ChartboostInstance;
            parameters["AGE_GATE_FIRING_LOCATION"] = MODULE_KEY; // This is a little hacky way to  avoid having
                                                                 // one universal age gate popup: this little
                                                                 // in the parameters will help control what
                                                                 // age gate behavior takes place based on the firing ad.

            bool chartboostPopupFlowActionRequested = SingletonComponent<FlowManager>.Instance.TriggerAction(
                FLOW_ACTION_GO_TO_CHARTBOOST_AGE_GATE_POPUP,
                parameters,
                null,
                UnityEngine.SceneManagement.LoadSceneMode.Additive
            );

            // When the action is accepted, nothing is sent to the SDK here.
            if (chartboostPopupFlowActionRequested) {

            } else {
                ChartboostSDK.Chartboost.didPassAgeGate(false);
            }
        }
        
        /// <summary>
        /// Compiled in only when ADVERTISEMENT_CONSOLE is defined; otherwise calls to it are
        /// removed. It shows an interstitial at every configured location's Id without checking the
        /// cache.
        /// </summary>
        [System.Diagnostics.Conditional("ADVERTISEMENT_CONSOLE")]
        public void TriggerAllLocations()
        {
            for (int index = 0; index < m_Configuration.Locations.Length; index++)
            {
                var location = m_Configuration.Locations[index];
                CBLocation cbLocation = CBLocation.locationFromName(location.Id);
                ChartboostSDK.Chartboost.showInterstitial(cbLocation);
            }
        }

        /// <summary>
        /// True if any entry's Location contains name as a substring; for example, "Menu" matches
        /// "MainMenu". An empty location list gives false.
        /// </summary>
        public bool locationIsValid(string name)
        {
            bool isValid = false;
            for (int index = 0; index < m_Configuration.Locations.Length; index++)
            {
                var location = m_Configuration.Locations[index];
                isValid = isValid || location.Location.Contains(name);
            }
            return isValid;
        }

        void SetUpMetricsAndVariables()
        {
            var appId = m_Configuration.SDKPrimaryID;
            var signature = m_Configuration.SDKSecondaryID;
            // The primary ID is used as the app ID and the secondary ID as the signature.
            CBExternal.initWithAppId(appId, signature);

            // Set the Unity Game object for Chartboost
            CBExternal.setGameObjectName(m_ChartboostInstance.name);

            //Turn off auto cacheing
            ChartboostSDK.Chartboost.setAutoCacheAds(false);
        }

        void InitializeChartboostValues()
        {
            // When disabled, the shared GameObject is destroyed and no SDK components are added.
            if (!m_Configuration.Enabled)
            {
                GameObject.Destroy(m_ChartboostInstance);
                return;
            }

            // The object is created once and reused, so later calls add no duplicate SDK
            // components.
            if (m_ChartboostInstance == null)
            {
                m_ChartboostInstance = new GameObject("Chartboost");
                m_ChartboostInstance.AddComponent<ChartboostSDK.Chartboost>();
                m_ChartboostInstance.AddComponent<ChartboostAgeGate>();
            }
        }

        /// <summary>
        /// Unsubscribes first so this handler runs once per subscription. A failed init leaves the
        /// wrapper not marked complete, and nothing here retries.
        /// </summary>
        void OnSDKInitializeComplete(bool initialized)
        {
            ChartboostSDK.Chartboost.didInitialize -= OnSDKInitializeComplete;
            if (initialized)
            {
                SetInitComplete();
            }
        }
    } // CLASS
} // NAMESPACE
