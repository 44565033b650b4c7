/*
 * Runs the More Apps feature as a single object that outlives scene loads: it loads a
 * configuration, queues and downloads app images, and shows a button for the current location and
 * view. Initialize must run before the other calls, since they read the configuration without null
 * checks. A configuration update, internet returning or a finished download all pass through
 * InitiateDownload or ShowMoreAppsButtonFromCache, which re-shows the button from the cached
 * location. A tap logs telemetry, may pass through an age gate, then pauses the game and audio and
 * opens the web view. When the web view finishes, a per-location timer re-shows the button.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using TelraTia.Configurations;
using TelraTia.Extensions;
using TelraTia.Telemetry;
using TelraTia.UnityIAP;
using TelraTia.AgeGates;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TelraTia.MoreApps
{
    /// <summary>
    /// Singleton component that manages the More Apps button and web view.
    /// </summary>
    public class MoreAppsManager : SubjectObserver
    {
        protected static MoreAppsManager m_Instance = null;
        public static bool IsInstanceNull { get { return (m_Instance == null); } }
        /// <summary>
        /// Lazily creates the manager on its own GameObject and marks it DontDestroyOnLoad, so the
        /// first access in any scene builds the one instance that all later calls share.
        /// </summary>
        public static MoreAppsManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = (new GameObject(MODULE_NAME)).AddComponent<MoreAppsManager>();
                    DontDestroyOnLoad(m_Instance.gameObject);
                }

                return m_Instance;
            }
        }

        private const string TELEMETRY_MORE_APPS_BUTTON_TAPPED = "MoreApps.ButtonTapped";
        private const string TELEMETRY_MORE_APPS_BUTTON_IMAGE_TAPPED = "MoreApps.{0}_Tapped";
        private const string MORE_APPS_INTERFACE_NAME = "MoreAppsInterface";
        private const string DEFAULT_BUTTON_PREFAB_PATH = "Prefabs/MoreApps/MoreAppsButton";
        private const string DEFAULT_CONTENT_URL_LANGUAGE = "EN";
        private const string DEBUG_TAG = "MoreApps";
        protected const string MODULE_NAME = "MoreAppsManager";

        protected string m_ButtonPrefabPath = DEFAULT_BUTTON_PREFAB_PATH;

        private MoreAppsConfiguration m_Configuration;
        private MoreAppsButton m_MoreAppsButton;
        private GameObject m_MoreAppsButtonObject;
        private Transform m_ParentObject;
        private bool m_AppWasPaused;
        private bool m_UseUnscaledTime;
        private bool m_WebViewLostFocus;
        private MoreAppsInterface m_MoreAppsInterface;
        /// <summary>
        /// Location settings last resolved by ShowMoreAppsButton; Empty means no location is
        /// active, which MoreAppsFinishedCallback checks before starting the timeout timer.
        /// </summary>
        private MoreAppsConfig.LocationEntry m_LocationEntry = MoreAppsConfig.LocationEntry.Empty;

        /// <summary>
        /// Each backing event starts with a no-op handler so it can be invoked without a null
        /// check.
        /// </summary>
        private event Action m_OnPaused = () => { };
        private event Action m_OnResumed = () => { };

        private bool m_IsImagesDownloading = false;
        private event Action m_MoreAppsTappedCallback = () => { };
        private event Action m_MoreAppsOpeningCallback = () => { };
        private event Action m_MoreAppsFinishedCallback = () => { };
        private event Action<global::TelraTia.MoreApps.MoreAppsService.eMoreAppsButtonStatus> m_OnMoreAppStatusChanged = (status) => { };

        /// <summary>
        /// Location, view name and prefab path remembered from the last show request, so the button
        /// can be shown again after a download, a reconnect or the tap timeout.
        /// </summary>
        private string m_LocationCache = string.Empty;
        private string m_ViewLocation = string.Empty;
        private string m_PrefabPathCache = string.Empty;

        /// <summary>
        /// Ticked from Update; Initialize creates it, and MoreAppsFinishedCallback starts it.
        /// </summary>
        private Timer m_TappedTimeoutTimer;
        private string m_MoreAppsOverlayPath = string.Empty;
        public MoreAppsConfiguration Configuration { get { return m_Configuration; } }
        public string ContentURL
        {
            // Returns an empty string until Initialize has created the configuration; otherwise
            // the language-specific URL from GetContentUrl.
            get
            {
                string contentURL = string.Empty;
                if (m_Configuration != null)
                {
                    contentURL = GetContentUrl(m_Configuration.ContentUrl);
                }
                return contentURL;
            }
        }
        public bool IsImagesDownloading { get { return m_IsImagesDownloading; } }
        public bool UseUnscaledTime { get { return m_UseUnscaledTime; } }
        public bool WebViewLostFocus
        {
            get { return m_WebViewLostFocus; }
            set
            {
                m_WebViewLostFocus = value;
            }
        }

        #region Events

        /// <summary>
        /// Each add accessor removes the handler before adding it, so subscribing the same delegate
        /// twice still leaves it invoked only once.
        /// </summary>
        public event Action OnPaused
        {
            add
            {
                m_OnPaused -= value;
                m_OnPaused += value;
            }
            remove { m_OnPaused -= value; }
        }

        public event Action OnResumed
        {
            add
            {
                m_OnResumed -= value;
                m_OnResumed += value;
            }
            remove { m_OnResumed -= value; }
        }

        public event Action<global::TelraTia.MoreApps.MoreAppsService.eMoreAppsButtonStatus> OnMoreAppsStatusChanged
        {
            add
            {
                m_OnMoreAppStatusChanged -= value;
                m_OnMoreAppStatusChanged += value;
            }
            remove { m_OnMoreAppStatusChanged -= value; }
        }

        public event Action OnMoreAppsTapped
        {
            add
            {
                m_MoreAppsTappedCallback -= value;
                m_MoreAppsTappedCallback += value;
            }
            remove { m_MoreAppsTappedCallback -= value; }
        }

        public event Action OnMoreAppsOpening
        {
            add
            {
                m_MoreAppsOpeningCallback -= value;
                m_MoreAppsOpeningCallback += value;
            }
            remove { m_MoreAppsOpeningCallback -= value; }
        }

        public event Action OnMoreAppsFinished
        {
            add
            {
                m_MoreAppsFinishedCallback -= value;
                m_MoreAppsFinishedCallback += value;
            }
            remove { m_MoreAppsFinishedCallback -= value; }
        }

        #endregion

        public string CustomOverlayPath { get { return m_MoreAppsOverlayPath; } }
        public string ViewLocation { get { return m_ViewLocation; }  set { m_ViewLocation = value; } }

        /// <summary>
        /// Uses Unity's overloaded null comparison, so this also turns false once the interface's
        /// GameObject has been destroyed.
        /// </summary>
        public bool IsMoreAppsWebViewShowing { get { return (m_MoreAppsInterface != null); } }

        private void Update()
        {
            if (m_TappedTimeoutTimer != null)
                m_TappedTimeoutTimer.Update();
        }

        #region Overrides

        /// <summary>
        /// Unregisters the reachability callback and the configuration listener so neither calls
        /// back into a destroyed manager.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            LandanoInternetReachability.Instance.UnRegisterCallback(InternetStatusChange);

            m_Configuration.Updated -= InitiateDownload;
            m_MoreAppsButton = null;
            m_MoreAppsInterface = null;
            m_OnPaused = null;
            m_OnResumed = null;
        }

        #endregion

        #region Tap, Open and Finish callbacks

        /// <summary>
        /// Logs the tap with the cached location before invoking subscribers.
        /// </summary>
        public void MoreAppsTappedCallback()
        {
            LogTelemetryEventWithLocation(TELEMETRY_MORE_APPS_BUTTON_TAPPED);
            if (m_MoreAppsTappedCallback != null)
                m_MoreAppsTappedCallback();
        }

        public void MoreAppsOpeningCallback()
        {
            if (m_MoreAppsOpeningCallback != null)
                m_MoreAppsOpeningCallback();
        }

        /// <summary>
        /// When a location is active, restarts the tap timeout with that location's TappedTimeout;
        /// OnTappedTimeoutTimerDone then re-shows the button if the same view is still current.
        /// </summary>
        public void MoreAppsFinishedCallback()
        {
            if (m_MoreAppsFinishedCallback != null)
                m_MoreAppsFinishedCallback();

            if (!m_LocationEntry.Equals(MoreAppsConfig.LocationEntry.Empty) && m_TappedTimeoutTimer != null)
                m_TappedTimeoutTimer.Start(m_LocationEntry.TappedTimeout);
        }

        #endregion

        /// <summary>
        /// On reconnect with no icons downloaded yet, starts a download, which re-shows the button
        /// when done; with icons present, re-shows from the cache directly. On disconnect, hides
        /// without clearing the cache so the button can come back later.
        /// </summary>
        public virtual void InternetStatusChange(bool isReachable)
        {
            if (isReachable)
            {
                if (MoreAppsImageDownloader.GetNumberOfAvailableAppIcons() == 0)
                {
                    InitiateDownload();
                }
                else
                {
                    ShowMoreAppsButtonFromCache();
                }
            }
            else
            {
                HideMoreAppsButtonImmediately(false);
            }
        }

        #region Public API

        /// <summary>
        /// Initializes More Apps.
        /// </summary>
        /// <param name="buttonPrefabPath">Path (relative to Resources folder) to the MoreApps button prefab.</param>
        /// <param name="useUnscaledTime">Whether or not to use unscaled time. This is useful if the game pauses the timescale
        /// while the MoreApps button is visible. Not using unscaled time will interfere with internal MoreApps timers.</param>
        public void Initialize(string buttonPrefabPath = DEFAULT_BUTTON_PREFAB_PATH, bool useUnscaledTime = false)
        {
            // The configuration is created and loaded only once; repeated calls still re-register
            // the reachability callback and replace the timer and prefab path.
            if (m_Configuration == null)
            {
                m_Configuration = ScriptableObject.CreateInstance<MoreAppsConfiguration>();
                m_Configuration.Updated += InitiateDownload;
                m_Configuration.Load();
            }

            LandanoInternetReachability.Instance.RegisterCallback(InternetStatusChange);

            m_UseUnscaledTime = useUnscaledTime;
            // The timer starts with a zero duration; MoreAppsFinishedCallback supplies the real
            // timeout on each start.
            m_TappedTimeoutTimer = new Timer(0, m_UseUnscaledTime);
            m_ButtonPrefabPath = buttonPrefabPath;
            m_TappedTimeoutTimer.m_OnDone += OnTappedTimeoutTimerDone;
        }

        /// <summary>
        /// Shows the More Apps button at the specified location.
        /// </summary>
        /// <param name="location">Location.</param>
        public void ShowMoreAppsButton(string location, string prefabPath = null, Transform parentObject = null)
        {
            // A different prefab path discards the existing button so the next creation
            // instantiates the new prefab.
            if (!string.IsNullOrEmpty(prefabPath) && prefabPath != m_ButtonPrefabPath)
            {
                DestroyMoreAppsButton();
                m_ButtonPrefabPath = prefabPath;
            }

            // A button whose Button reports disabled is marked inactive and hidden at once, and
            // nothing is cached for this request.
            if (m_MoreAppsButton != null && !m_MoreAppsButton.Button.m_IsEnabled)
            {
                m_MoreAppsButton.SetCurrentStatus(MoreAppsService.eMoreAppsButtonStatus.IN_ACTIVE);
                m_MoreAppsButton.HideImmediately();
                return;
            }

            m_LocationCache = location;
            m_ParentObject = parentObject;

            // Records the view name so cached re-shows only happen while that same view is
            // current.
            if (FlowManager.Instance.CurrentView != null)
            {
                m_ViewLocation = FlowManager.Instance.CurrentView.name;
            }
            else
            {
                m_ViewLocation = string.Empty;
            }
            m_PrefabPathCache = prefabPath;
            Hashtable locationHashTable = m_Configuration.Locations.GetValue<Hashtable>(m_LocationCache);

            // If the location has no entry in the configuration, m_LocationEntry keeps whatever
            // value it held before.
            if (locationHashTable != null) { m_LocationEntry = MoreAppsConfig.LocationEntry.FromHashtable(locationHashTable); }

            bool isAnyProductPurchased = false;
            isAnyProductPurchased = StoreUtility.IsAnyProductPurchased();
            // Paying users get the paid-user flag instead of the free-user one; for example, with
            // EnabledForFreeUser true and EnabledForPaidUser false, a buyer sees no button.
            bool isEnabled = m_LocationEntry.EnabledForFreeUser;

            if (isAnyProductPurchased)
            {
                isEnabled = m_LocationEntry.EnabledForPaidUser;
            }

            // The cache set above is kept on this early return, so OnDownloadComplete or a
            // reconnect can show the button once icons exist.
            if (MoreAppsImageDownloader.GetNumberOfAvailableAppIcons() == 0 || !isEnabled || m_IsImagesDownloading)
                return;

            if (LandanoInternetReachability.Instance.IsInternetReachable)
            {
                if (m_MoreAppsButton == null)
                {
                    CreateMoreAppsButton();

                    // CreateMoreAppsButton leaves the button null when the prefab fails to load.
                    if (m_MoreAppsButton == null)
                    {
                        Debug.LogError(string.Format("Failed to create MoreApps button prefab ({0}).", m_ButtonPrefabPath));
                        return;
                    }
                }

                if (FlowManager.Instance.CurrentView != null)
                {
                    // Observing the view lets OnNotify destroy the button when the view loses
                    // focus or closes.
                    FlowManager.Instance.CurrentView.RegisterObserver(this);
                }

                m_MoreAppsButton.ShowButton();
            }
        }

        /// <summary>
        /// Hides the More Apps button if there is one visible.
        /// </summary>
        public void HideMoreAppsButton()
        {
            // Clearing the cache stops a later download, reconnect or timeout from showing the
            // button again.
            m_LocationEntry = MoreAppsConfig.LocationEntry.Empty;
            m_LocationCache = null;
            m_PrefabPathCache = null;

            if (m_MoreAppsButton != null)
            {
                m_MoreAppsButton.Hide();
            }
        }

        /// <summary>
        /// Hides the More Apps button immediately if there is one visible.
        /// </summary>
        public void HideMoreAppsButtonImmediately(bool clearCache = true)
        {
            // Passing false hides the button but keeps the cache, as InternetStatusChange does
            // when the connection drops.
            if (clearCache)
            {
                m_LocationEntry = MoreAppsConfig.LocationEntry.Empty;
                m_LocationCache = null;
                m_PrefabPathCache = null;
            }

            if (m_MoreAppsButton != null)
            {
                m_MoreAppsButton.HideImmediately();
            }
        }

        /// <summary>
        /// Pauses and un-pauses the game when showing or hiding the MoreApps WebView.
        /// </summary>
        /// <param name="pause">Indicates whether or not to pause the game.</param>
        public void Pause(bool pause)
        {
            if (pause)
            {
                // cache whether or not our app was already paused
                m_AppWasPaused = PauseManager.Instance.IsPaused;

                // if our app wasn't paused, pause it now
                if (!m_AppWasPaused)
                {
                    PauseManager.Instance.Pause();
                }

                // mute music, and sfx and voiceovers
                AudioManager.Instance.MuteMusic(true);
                AudioManager.Instance.MuteSFX(true);
                AudioManager.Instance.EnableVO(false);
                Debudge.LogWarningFormat(DEBUG_TAG, "[{0}] VOICEOVER is undefined.", DEBUG_TAG);

                // invoke paused event
                m_OnPaused();
            }
            else
            {
                // if our app wasn't paused, un-pause it now
                if (!m_AppWasPaused)
                {
                    // Resumes only when Pause(true) found the game unpaused; a game already paused
                    // beforehand stays paused.
                    PauseManager.Instance.Resume();
                    m_AppWasPaused = false;
                }

                // param for music enable/disable
                bool isMusicEnabled = true;

                // param for sfx enable/disable
                bool isSoundEnabled = true;

                // param for voiceover-specific enable/disable
                bool isVoiceOverEnabled = true;

                // get music and sfx settings
                isMusicEnabled = Settings.Configurations.UserPreferences.MusicEnabled;

                isSoundEnabled = Settings.Configurations.UserPreferences.SoundEffectsEnabled;

                // get voiceover-specific settings
                isVoiceOverEnabled = Settings.Configurations.UserPreferences.VoiceoversEnabled;

                // reenable audio channels
                AudioManager.Instance.MuteMusic(!isMusicEnabled);
                AudioManager.Instance.MuteSFX(!isSoundEnabled);

                // only enable vo if voiceovers are enabled
                if (isVoiceOverEnabled)
                {
                    AudioManager.Instance.EnableVO(true);
                }

                Debudge.LogWarningFormat(DEBUG_TAG, "[{0}] VOICEOVER is undefined.", DEBUG_TAG);

                // invoke resume event
                m_OnResumed();
            }
        }

        /// <summary>
        /// Adds the cached location as a "location" parameter when one is set; a dictionary passed
        /// by the caller is changed in place, and a new one is created if none was given.
        /// </summary>
        public void LogTelemetryEventWithLocation(string eventName, Dictionary<string, string> parameters = null, bool ignoreWhitelist = false)
        {
            if (!string.IsNullOrEmpty(m_LocationCache))
            {
                parameters = parameters ?? new Dictionary<string, string>();
                parameters["location"] = m_LocationCache;
            }

            LandanoTelemetry.LogEvent(eventName, parameters, ignoreWhitelist);
        }

        public void OpenMoreApps()
        {
            // The tap callback and its telemetry run even when offline, before the reachability
            // check stops the web view from opening.
            MoreAppsTappedCallback();
            if (!LandanoInternetReachability.Instance.IsInternetReachable)
            {
                return;
            }
            if (m_Configuration.UseButtonAgeGate)
            {
                Dictionary<string, object> args = new Dictionary<string, object>();
                // The age gate flow reports its outcome through OnAgeGateClosed, which opens the
                // web view only on success.
                args.Add("CLOSED_ACTION", (Action<AgeGate.eResult>)OnAgeGateClosed);
                FlowManager.Instance.TriggerAction("GO_TO_MORE_APPS_BUTTON_VERIFICATION", args, null, LoadSceneMode.Additive);
            }
            else
            {
                ShowMoreAppsWebView();
            }
        }

        /// <summary>
        /// Initiates the MoreApps image download.
        /// </summary>
        public void InitiateDownload(DynamicConfiguration configuration = null)
        {
            // Requests are queued on every call, even during a download; OnDownloadComplete checks
            // for unprocessed requests and starts another download for them.
            AddImagesToRequestQueue();

            if (!m_IsImagesDownloading && LandanoInternetReachability.Instance.IsInternetReachable)
            {
                StartCoroutine(StartDownload());
            }

        }

        public void SetCustomOverlayPath(string path)
        {
            m_MoreAppsOverlayPath = path;
        }

        #endregion

        #region Private API

        /// <summary>
        /// Starts the download as a coroutine. No new download is started until the current one is done.
        /// </summary>
        /// <returns></returns>
        protected IEnumerator StartDownload()
        {
            // Set before yielding so concurrent InitiateDownload calls do not start a second
            // download; OnDownloadComplete clears it.
            m_IsImagesDownloading = true;
            yield return MoreAppsImageDownloader.DownloadImages(OnDownloadComplete);
        }

        protected void OnDownloadComplete()
        {
            m_IsImagesDownloading = false;
            // Shows the button for any location requested while images were still missing or
            // downloading.
            ShowMoreAppsButtonFromCache();

            //check for new request arrived in queue while we were downloading and process it as well

            if (MoreAppsImageDownloader.HasUnProcessedRequest())
            {
                InitiateDownload();
            }
        }

        /// <summary>
        /// Creates the More Apps button from its prefab.
        /// </summary>
        protected virtual void CreateMoreAppsButton()
        {
            GameObject prefab = Resources.Load(m_ButtonPrefabPath) as GameObject;

            if (prefab != null)
            {
                GameObject obj = null;
                if (m_ParentObject != null)
                {
                    // With a parent, the button keeps its local layout under that transform;
                    // without one it is placed under the manager, which survives scene loads.
                    obj = GameObject.Instantiate(prefab, m_ParentObject, false);
                }
                else
                {
                    obj = GameObject.Instantiate(prefab);
                    obj.transform.parent = gameObject.transform;
                }
                m_MoreAppsButtonObject = obj;
                m_MoreAppsButton = obj.GetComponentInChildren<MoreAppsButton>();

                // Hands the button's service the delegate as it is now; because delegates are
                // immutable, handlers added to OnMoreAppsStatusChanged later are not seen by this
                // button.
                m_MoreAppsButton.m_MoreAppsService.onMoreAppStatusChanged = m_OnMoreAppStatusChanged;
                m_MoreAppsButton.InitializeButton(m_LocationEntry, m_LocationCache);
            }
        }

        public override void OnNotify(ISubject subject, object args)
        {
            base.OnNotify(subject, args);

            // only handle view state changes...
            if (subject != null && subject is View)
            {
                View view = subject as View;

                // Destroying rather than hiding means the next show request instantiates a fresh
                // button for the new view.
                if (view.State == View.eStateId.FOCUS_LOSING || view.State == View.eStateId.CLOSING)
                {
                    DestroyMoreAppsButton();
                }
            }
        }
        private static string GetContentUrl(Hashtable contentURLTable)
        {
            string url = string.Empty;
            string currentLanguage = string.Empty;
            currentLanguage = LocalizationManager.Instance.Language;

            if (contentURLTable.Count == 0)
            {
                Debug.LogError("ContentUrl not found, check your more-apps configs");
                return url;
            }

            // Looks up the current language code; when it is absent, falls back to the "EN" entry.
            // An empty table returns an empty string.
            if (contentURLTable.ContainsKey(currentLanguage))
            {
                url = contentURLTable[currentLanguage].ToString();
                Debug.Log("MoreApps ContentURL for language: " + currentLanguage + " is " + url);
            }
            else
            {
                Debug.LogError("ContentUrl not found for the language: " + currentLanguage);
                url = contentURLTable[DEFAULT_CONTENT_URL_LANGUAGE].ToString();
                Debug.LogError("MoreApps button is using English ContentUrl : " + url);
            }
            return url;
        }

        private void ShowMoreAppsWebView()
        {
            if (m_MoreAppsButton != null)
            {
                string path = m_MoreAppsButton.GetCurrentImage();

                if (!string.IsNullOrEmpty(path))
                {
                    // Builds the telemetry name from the image path by joining its segments with
                    // underscores; for example "icons/app1/big.png" logs
                    // "MoreApps.icons_app1_big.png_Tapped". A path with no '/' has one segment and
                    // logs nothing.
                    string[] parts = path.Split('/');

                    if (parts.Length > 1)
                    {
                        string eventName = parts[0];

                        for (int i = 1; i < parts.Length; ++i)
                        {
                            eventName += "_";
                            eventName += parts[i];
                        }

                        Instance.LogTelemetryEventWithLocation(string.Format(TELEMETRY_MORE_APPS_BUTTON_IMAGE_TAPPED, eventName), null, true);
                    }
                }
            }

            // Pausing comes first so the game and audio are stopped before the web view appears.
            Pause(true);

            // Any earlier interface is destroyed so only one web view object exists at a time.
            if (m_MoreAppsInterface != null)
            {
                Destroy(m_MoreAppsInterface.gameObject);
            }

            m_MoreAppsInterface = (new GameObject(MORE_APPS_INTERFACE_NAME)).AddComponent<MoreAppsInterface>();
            m_MoreAppsInterface.ShowMoreAppsWebView();
        }

        private void DestroyMoreAppsButton()
        {
            // Only acts when both the root object and its button component are known; the root is
            // destroyed because the component may sit on a child.
            if (m_MoreAppsButtonObject != null && m_MoreAppsButton != null)
            {
                Destroy(m_MoreAppsButtonObject);
                m_MoreAppsButtonObject = null;
                m_MoreAppsButton = null;
            }
        }

        private void AddImagesToRequestQueue()
        {
            if (m_Configuration.Locations.Count > 0)
            {
                foreach (DictionaryEntry entry in m_Configuration.Locations)
                {
                    try
                    {
                        // Non-hashtable entries are skipped; for each location, every app image
                        // plus its mask and outline are queued.
                        if (entry.Value is Hashtable)
                        {
                            MoreAppsConfig.LocationEntry locationEntry = MoreAppsConfig.LocationEntry.FromHashtable((Hashtable)entry.Value);
                            for (int i = 0; i < locationEntry.Apps.Count; i++)
                            {
                                MoreAppsImageDownloader.AddImageRequest(locationEntry.Apps[i]);
                            }

                            MoreAppsImageDownloader.AddImageRequest(locationEntry.Mask);
                            MoreAppsImageDownloader.AddImageRequest(locationEntry.Outline);
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e, this);
                        // An exception stops the loop, so the remaining locations are not queued
                        // in this pass.
                        break;
                    }
                }
            }
        }

        private void OnAgeGateClosed(AgeGate.eResult result)
        {
            // Requires the verification view to be the last active view as well as a successful
            // result before opening the web view.
            if (FlowManager.Instance.LastActiveViewKey == "MORE_APPS_BUTTON_VERIFICATION" && result == AgeGate.eResult.SUCCEED)
            {
                ShowMoreAppsWebView();
            }
        }
        private void ShowMoreAppsButtonFromCache()
        {
            // Re-shows only when a location is cached and the view that made the request is still
            // the current one.
            if (!string.IsNullOrEmpty(m_LocationCache) && !string.IsNullOrEmpty(m_ViewLocation) && FlowManager.Instance.CurrentView != null && FlowManager.Instance.CurrentView.name == m_ViewLocation)
            {
                ShowMoreAppsButton(m_LocationCache, m_PrefabPathCache, m_ParentObject);
            }
        }
        private void OnTappedTimeoutTimerDone()
        {
            // Also guards against the flow manager having been torn down before the timeout fires.
            if (!FlowManager.IsInstanceNull && FlowManager.Instance.CurrentView != null && FlowManager.Instance.CurrentView.name == m_ViewLocation)
                ShowMoreAppsButton(m_LocationCache, m_PrefabPathCache, m_ParentObject);
        }
        #endregion
    }
}
