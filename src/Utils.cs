/*
 * Static wrapper that reaches a native Java helper class through Unity's JNI bridge. The Java
 * class handle is created once, on first use, and then reused by almost every method. Most methods
 * forward to a Java static method with a matching name and return its result unchanged. A few
 * methods do work of their own: popup validation, checks for empty strings, and converting bytes
 * to megabytes. The native popup uses its own Java class. Several methods have empty bodies or
 * only log that the feature is iOS-only.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Landano.Hardware;

public sealed class Utils
{
    /// <summary>
    /// The handle is created lazily on first access and cached in m_UtilsJavaClass for all later
    /// calls. No locking is done around the creation.
    /// </summary>
    private static AndroidJavaClass UtilsJavaClass
    {
        get
        {
            if (m_UtilsJavaClass == null)
            {
                m_UtilsJavaClass = new AndroidJavaClass("com.NativeUtilities.Utils.Utils");
            }
            return m_UtilsJavaClass;
        }
    }

    private const string DEBUG_TAG = "NativeUtilities";

    //custom popup variables
    private const string NATIVE_POPUP_BUTTON_NAME_SEPARATOR = "__-__";

    private const float IPHONEX_ASPECT_RATIO = 2.1f;
    private const float IPHONEX_LANDCAPE_INSET_LEFT = 44;
    private const float IPHONEX_LANDCAPE_INSET_RIGHT = 44;
    private const float IPHONEX_LANDCAPE_INSET_BOTTOM = 21;
    private const float IPHONEX_LANDCAPE_INSET_TOP = 0;
    private static AndroidJavaClass m_UtilsJavaClass = null;


    //version number
    public static string GetVersionLabelString()
    {
        string textString = "dev";
        // The label is the version name and the version code joined by one space, for example
        // "1.2.0 45".
        textString = GetNativeApplicationVersion() + " " + GetVersionCode();
        return textString;
    }


    public static string GetNativeApplicationName()
    {
        string applicationName = string.Empty;

        applicationName = UtilsJavaClass.CallStatic<string>("GetApplicationName");

        return applicationName;
    }

    public static string GetNativeApplicationVersion()
    {
        string textString = "dev";

        textString = UtilsJavaClass.CallStatic<string>("GetApplicationVersion");

        return textString;
    }

    public static string GetVersionCode()
    {
        string textString = "dev";

        textString = UtilsJavaClass.CallStatic<string>("GetApplicationVersionCode");

        return textString;
    }

    public static string GetNativeApplicationShortVersion()
    {
        string textString = "dev";

        // This calls the same Java method as GetNativeApplicationVersion, so both methods return
        // the same string.
        textString = UtilsJavaClass.CallStatic<string>("GetApplicationVersion");

        return textString;
    }


    //Device Name
    public static string GetDeviceName()
    {
        string deviceName = string.Empty;

        deviceName = UtilsJavaClass.CallStatic<string>("GetDeviceName");

        return deviceName;
    }
    
    public static eCameraAvailability GetDeviceCameraAvailability()
    {
        // The Java int is cast straight to the enum. C# accepts values outside the declared
        // members without raising an error.
        return (eCameraAvailability)UtilsJavaClass.CallStatic<int>("GetDeviceCameraAvailability");
    }

    public static void CheckGooglePlayAuthentication(string publicKey)
    {
        UtilsJavaClass.CallStatic("CheckGooglePlayAuthentication", publicKey);
    }
    public static bool IsPrimaryCameraAvailable()
    {
        return UtilsJavaClass.CallStatic<bool>("CheckIfPrimaryCameraAvailable");
    }

    public static int GetAndroidAPILevel()
    {
        int APILevel = -1;

        APILevel = UtilsJavaClass.CallStatic<int>("GetDeviceAPILevel");

        return APILevel;
    }

    public static string GetNativeSystemVersion()
    {
        string osVersion = "dev";

        osVersion = UtilsJavaClass.CallStatic<string>("GetDeviceAPICodename");

        return osVersion;
    }

    public static void ShowSpinner(bool show, bool useOverlay = false, string callbackObjectName = null)
    {
        // Touch handling is turned off while the spinner shows and turned back on when it hides,
        // so every show call needs a matching hide call.
        SingletonComponent<TouchManager>.Instance.IsHandlingTouches = !show;

        UtilsJavaClass.CallStatic("ShowSpinner", show, useOverlay, callbackObjectName);
    }

    /*
     * @brief ShowNativePopup:This method displays a native alert,it can has 3 buttons
     * 
     * @title: Title text, can be empty.
     * @message: Message text, can be empty.
     * @cancelButtonTitle: MANDATORY - Title for the cancel button.
     * @otherButtonTitle[]: OPTIONAL - Array of Other titles for the buttons.
     * @nativePopupDelegate: Object that implements the INativePopupListener interface
     */
    public static void ShowNativePopup(string title,
                                       string message,
                                       string cancelButtonTitle,
                                       string[] otherButtonTitles = null,
                                       GameObject nativePopupDelegate = null,
                                       bool setCancelable = true)
    {
        // There are two checks: a cancel title is required, and then a title or a message is
        // required. If either fails, an error is logged and nothing is sent to Java.
        bool error = false;
        string buttons = string.Empty;

        if (string.IsNullOrEmpty(cancelButtonTitle))
        {
            Debug.LogError("Utils: A Native Popup must have a cancel button.");
            error = true;
        }
        else if (string.IsNullOrEmpty(title) && string.IsNullOrEmpty(message))
        {
            Debug.LogError("Utils: A Native Popup must have a title or a message.");
            error = true;
        }
        else
        {
            // A null title or message becomes an empty string before it is passed to Java.
            if (title == null)
            {
                title = string.Empty;
            }

            if (message == null)
            {
                message = string.Empty;
            }

            if (otherButtonTitles != null)
            {
                // Non-empty extra titles are joined with the separator, and null or empty entries
                // are skipped. For example, {"Yes","No"} becomes "Yes__-__No".
                for (int i = 0; i < otherButtonTitles.Length; ++i)
                {
                    if (!string.IsNullOrEmpty(otherButtonTitles[i]))
                    {
                        if (i > 0)
                        {
                            buttons += NATIVE_POPUP_BUTTON_NAME_SEPARATOR;
                        }
                        buttons += otherButtonTitles[i];
                    }
                }
            }
        }

        if (!error)
        {
            //check nativePopupDelegate
            string delegateName = string.Empty;
            // The delegate's name is sent only if the GameObject has an INativePopupListener
            // component. Otherwise an empty name is passed to Java.
            if (nativePopupDelegate != null)
            {
                INativePopupListener pObj = nativePopupDelegate.GetComponent(typeof(INativePopupListener)) as INativePopupListener;
                if (pObj != null)
                {
                    delegateName = nativePopupDelegate.name;
                }
            }

            // The popup Java class is created again on every call and is not cached like
            // UtilsJavaClass.
            AndroidJavaClass androidJava = new AndroidJavaClass("com.NativeUtilities.NativePopup.NativePopup");

            androidJava.CallStatic("ShowPopup", title, message, cancelButtonTitle, buttons, NATIVE_POPUP_BUTTON_NAME_SEPARATOR, delegateName, setCancelable);
        }
    }

    /// <summary>
    /// The body is empty, so calling this method has no effect.
    /// </summary>
    public static void ShowCustomPopup(eCustomPopupAlignment alignment = eCustomPopupAlignment.BOTTOM_LEFT, string message = "Message", GameObject nativePopupDelegate = null)
    {
    }

    public static void OpenUrl(string url)
    {
        if (!string.IsNullOrEmpty(url))
        {
            Application.OpenURL(url);
        }
    }

    /// <summary>
    /// An empty or null scheme returns false without calling Java.
    /// </summary>
    public static bool IsAppInstalled(string urlScheme)
    {
        bool isInstalled = false;
        if (!string.IsNullOrEmpty(urlScheme))
        {
            isInstalled = UtilsJavaClass.CallStatic<bool>("IsAppInstalled", urlScheme);
        }

        return isInstalled;
    }

    public static void RegisterSafariRestrictedHandlerObject(string objectName)
    {
    }

    /*
     *
     * @brief IsDeviceVolumeOff:This method returns true if device volume is off.
     * 
     */
    public static bool IsDeviceVolumeOff()
    {
        // The exact comparison with zero works because GetDeviceVolume turns an int into a float,
        // and zero converts exactly.
        return (0.0f == Utils.GetDeviceVolume());
    }

    /*
     *
     * @brief DeviceHasMicrophone: This method determines if the device has one or more microphones.
     * 
     */
    public static bool DeviceHasMicrophone()
    {
        bool hasMic = false;

        hasMic = UtilsJavaClass.CallStatic<bool>("DeviceHasMicrophone");

        return hasMic;
    }

    /*
     * @brief GetDeviceVolume: Gets device volume
     */
    public static float GetDeviceVolume()
    {
        float deviceVolume = 0;

        // Java returns an int, which is widened to float, so the volume is always a whole number.
        deviceVolume = UtilsJavaClass.CallStatic<int>("GetDeviceVolume");

        return deviceVolume;
    }

    /*
     * @brief OpenStore: This method will open the url passed on "url" parameter in the native device browser (Google Play or iTunes Connect).
     * 
     * @appId: min lenght of 3 character, No space allowed. Application id provided by google or apple on development proccess. 
     * @url: Url to be opened.
     * @appendGameNameToCT:
     */
    public static void OpenStore(string appId, string url, bool appendGameNameToCT)
    {
        // appendGameNameToCT is not passed on. If appId or url is empty, the call is skipped
        // without any log.
        if (!string.IsNullOrEmpty(appId) && !string.IsNullOrEmpty(url))
        {
            UtilsJavaClass.CallStatic("OpenStore", appId, url);
        }
    }

    /*
     * @brief MoveFileFromApkToDisk: This method moves the file from the apk file (JAR file) to a specified location.
     * 
     * @fileName: Name of the file
     * @filePath: Location of the file
     * @destinationAbsolutePath: destination writable folder
     * @return - absolute path of the moved file
     */
    public static string MoveFileFromApkToDisk(string fileName, string filePath, string destinationAbsolutePath)
    {
        string movedFile = string.Empty;

        movedFile = UtilsJavaClass.CallStatic<string>("MoveFileFromApkToDisk", fileName, filePath, destinationAbsolutePath);

        return movedFile;
    }

    /*
     * @brief MoveFileFromObbToDisk: This method moves the file from the expansion file (Obb file) to a specified location.
     * 
     * @fileName: Name of the file
     * @filePath: Location of the file
     * @destinationAbsolutePath: destination writable folder
     * @return - absolute path of the moved file
     */
    public static string MoveFileFromObbToDisk(string fileName, string filePath, string destinationAbsolutePath)
    {
        string movedFile = string.Empty;

        movedFile = UtilsJavaClass.CallStatic<string>("MoveFileFromObbToDisk", fileName, filePath, destinationAbsolutePath);

        return movedFile;
    }

    public static void HideSystemUI()
    {
        UtilsJavaClass.CallStatic("HideSystemUI");
    }

    public static void DisableIdleTimer(bool disable = true)
    {
    }

    public static int GetDeviceFreeSpace()
    {
        // Convert.ToInt32 rounds to the nearest whole number and sends ties to the even one, so
        // 12.5 MB becomes 12 and 13.5 MB becomes 14. A value above int.MaxValue throws
        // OverflowException.
        return System.Convert.ToInt32(GetPreciseDeviceFreeSpace());
    }

    public static double GetPreciseDeviceFreeSpace()
    {
        double freeSpace = 0;

        // The byte count from Java is divided by 1048576 (1024 × 1024) to get megabytes. For
        // example, 2147483648 bytes gives 2048.
        freeSpace = ((float)UtilsJavaClass.CallStatic<float>("GetDeviceFreeSpace") / 1048576.0f);

        return freeSpace;
    }

    public static double ConvertBytesToMegabytes(long bytes)
    {
        // For example, 5242880 bytes gives 5 / 1 = 5.0 megabytes. The division is done in float
        // and the result is then widened to double.
        return (bytes / 1024f) / 1024f;
    }

    public static void GetGoogleAdvertisingID(string gameObjectName, string callbackMethodName)
    {
        UtilsJavaClass.CallStatic("GetAndroidAdvertisingID", gameObjectName, callbackMethodName);
    }

    #region Write and Read the device to internal storage

    public static bool CreateLocalFile(string filePath, string fileName, string text)
    {
        bool wasCreated = false;

        wasCreated = UtilsJavaClass.CallStatic<bool>("CreateLocalFile", filePath, fileName, text);

        // On failure the full path is logged with a hint about the storage permission. The method
        // still returns false, so the caller must handle the failure.
        if (!wasCreated)
        {
            string fullPath = System.IO.Path.Combine(filePath, fileName);
            Debudge.LogErrorFormat(DEBUG_TAG, "Failed to create file (\"{0}\"). Check WRITE_EXTERNAL_STORAGE permission!", fullPath);
        }

        return wasCreated;
    }

    public static string GetExternalStorageDirectory()
    {
        string fileName = string.Empty;

        fileName = UtilsJavaClass.CallStatic<string>("GetExternalStorageDirectory");

        return fileName;
    }

    public static string RetrieveLocalFile(string filePath, string fileName)
    {
        string fileContent = string.Empty;

        fileContent = UtilsJavaClass.CallStatic<string>("RetrieveLocalFile", filePath, fileName);

        return fileContent;
    }

    #endregion

    #region Check if there is a file on Directory

    public static bool HasInternalFile(string filePath, string fileName)
    {
        bool hasFile = false;

        hasFile = UtilsJavaClass.CallStatic<bool>("HasInternalFile", filePath, fileName);

        return hasFile;
    }

    #endregion

    public static string GetUserCountry()
    {
        string userCountry = string.Empty;

        userCountry = UtilsJavaClass.CallStatic<string>("getUserCountry");

        return userCountry;
    }

    public static void ClearData()
    {
        // The Java data clear runs only when Device.IsInternal is true. On any other device the
        // call does nothing.
        if (Device.IsInternal)
        {
            UtilsJavaClass.CallStatic("clearAllData");
        }
    }

    public static void TriggerAndroidBackButton()
    {
        UtilsJavaClass.CallStatic("TriggerAndroidBackButton");
    }

    public static bool IsYouTubeAppOnDevice()
    {
        bool youTubeAppOnDevice = true;

        youTubeAppOnDevice = UtilsJavaClass.CallStatic<bool>("IsYouTubeAppOnDevice");

        return youTubeAppOnDevice;
    }

    public static void OpenSettings()
    {
        UtilsJavaClass.CallStatic("OpenSettings");
    }

    public static long GetDeviceUptime()
    {
        long uptime = 0;

        uptime = UtilsJavaClass.CallStatic<long>("GetDeviceUptime");

        return uptime;
    }

    //persistan data  path
    public static string PersistentDataPath()
    {
        return UtilsJavaClass.CallStatic<string>("PersistentDataPath");
    }
    public static void SendLogsToConsole(string tag, string message)
    {
    }

    public static void RequestReview()
    {
        // Like the two methods that follow it, this method only logs that the feature is iOS-only
        // and does nothing else.
        Debug.Log("RequestReview is only supported on iOS");
    }

    public static void SetApplicationIconBadgeNumber(int badgeNumber)
    {
        Debug.Log("SetApplicationBadgeNumber is only supported on iOS");
    }

    public static void RequestSearchAdAttributionDetails()
    {
        Debug.Log("RequestSearchAdAttributionDetails only Available on iOS");
    }

    public static bool FileExistsInStreamingAssets(string filename, bool addPrefix = true)
    {
        // With addPrefix on, the file name is placed under Application.streamingAssetsPath. With
        // it off, the caller's path is used as it is.
        string path = addPrefix ? Path.Combine(Application.streamingAssetsPath, filename) : filename;
        return UtilsJavaClass.CallStatic<bool>("fileExistsInStreamingAssets", path);
    }

    public static List<string> GetAndroidAssets(string path = "")
    {
        string[] assets = null;

        AndroidJavaObject assetListObject = UtilsJavaClass.CallStatic<AndroidJavaObject>("getAssetList", path);

        // A null Java result or a null raw pointer returns null, not an empty list, so callers
        // must check for null. Otherwise the Java string array is copied into a new list and the
        // Java object is disposed before returning.
        if (assetListObject != null && assetListObject.GetRawObject() != System.IntPtr.Zero)
        {
            assets = AndroidJNIHelper.ConvertFromJNIArray<string[]>(assetListObject.GetRawObject());
            assetListObject.Dispose();
            assetListObject = null;
            return new List<string>(assets);
        }

        return null;
    }

};
