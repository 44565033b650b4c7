/*
 * Collects screen, locale and memory facts about the running device into one lazily created
 * singleton. The private constructor fills a table of memory sizes in MB, then DetectHardwareInfo
 * sets the device type, the resolution class and aspect ratio, the locale, and finally the
 * device's memory from that table. All of these are read once at construction and kept in fields,
 * so later screen or locale changes are not reflected. Other queries, such as orientation, screen
 * size in inches and OS version, read Unity's Screen and SystemInfo each time they are called.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class HardwareManager
{
   public enum eScreenResolutionType
   {
      REZ_1X,
      REZ_2X,
      REZ_4X
   }

   //Not seen as an actual tablet anymore. Phones can get this big now => 5.8 inch S8 => 9.85 with devant ppi number (560) vs actual so 0.57.(catches plus?)
   private const float TABLET_MIN_SIZE = 6.0f;

   //Simple 1x upscaled to 2x for Ipad 3G for "Retina" display.
   private const int RESOLUTION_BASE_1X = 480;

   /// <summary>
   /// Classes screens by their longest side in pixels: up to 480 is REZ_1X, up to 1536 is REZ_2X,
   /// and anything larger is REZ_4X.
   /// </summary>
   private const int RESOLUTION_BASE_2X = 1536;

   private const string DEFAULT_LOCALE = "en_US";

   private const string DEFAULT_LANGUAGE = "EN";

   /// <summary>
   /// ScreenRatio is always the long side over the short side, so it can be compared with these
   /// directly; 1920x1080 in either orientation gives about 1.777.
   /// </summary>
   public const float RATIO_16_9 = 1.7777f;

   public const float RATIO_3_2 = 1.5f;

   public const float RATIO_4_3 = 1.3333f;

	//screen type
	private eScreenResolutionType m_ScreenResolutionType;

	// store current ratio
	private float m_ScreenRatio;

	// store current locale code
	private string m_HardwareLocale;

	// store current language code
	private string m_HardwareLanguage;

	// store current device hardware memory
	private int m_HardwareMemory;

   // Store devices memory
   private Dictionary<DeviceType, int> m_DeviceMemoryMap = new Dictionary<DeviceType, int>();

	/// <summary>
	/// Set by the constructor and cleared again by the finalizer; Instance creates a new object
	/// whenever this is null.
	/// </summary>
	private static HardwareManager m_Instance = null;

	// internal (studio) devices
	[Obsolete("Use Landano.Hardware.Device.IsInternal instead")]
	public bool IsInternalDevice
	{
		get
		{
            return Landano.Hardware.Device.IsInternal;
		}
	}

	// current ratio
	public float ScreenRatio
	{
		get
		{
			return m_ScreenRatio;
		}
	}

	// resolution type of screen
	public eScreenResolutionType ScreenResolutionType
	{
		get
		{
			return m_ScreenResolutionType;
		}
	}

	// iso locale string
	public string HardwareLocale
	{
		get
		{
			return m_HardwareLocale;
		}
	}

	// iso language string
	public string HardwareLanguage
	{
		get
		{
			return m_HardwareLanguage.ToUpper();
		}
	}
		
	// device type
	public DeviceType HardwareDeviceType
	{
		get
		{
			return m_DeviceType;
		}
	}

	private DeviceType m_DeviceType;

	/// <summary>
	/// A second construction only logs an error and returns before anything is filled, leaving that
	/// object empty; the existing instance is kept.
	/// </summary>
	private HardwareManager()
	{
		if (m_Instance != null)
		{
			Debug.LogError("Cannot have two instances of the HardwareManager singleton.");
			return;
		}
		m_Instance = this;

      // Android stores the memory Unity reports for this device, while every other key stores a
      // fixed MB value. Each key may be added only once, because Dictionary.Add throws on a
      // duplicate.
      m_DeviceMemoryMap.Add(DeviceType.Android, SystemInfo.systemMemorySize);
      m_DeviceMemoryMap.Add(DeviceType.iPhone, 128);
      m_DeviceMemoryMap.Add(DeviceType.iPhone3G, 128);
      m_DeviceMemoryMap.Add(DeviceType.iPodTouch1Gen, 128);
      m_DeviceMemoryMap.Add(DeviceType.iPodTouch2Gen, 128);
      m_DeviceMemoryMap.Add(DeviceType.iPhone3GS, 256);
      m_DeviceMemoryMap.Add(DeviceType.iPodTouch3Gen, 256);
      m_DeviceMemoryMap.Add(DeviceType.iPodTouch4Gen, 256);
      m_DeviceMemoryMap.Add(DeviceType.iPad1Gen, 256);
      m_DeviceMemoryMap.Add(DeviceType.iPodTouch5Gen, 512);
      m_DeviceMemoryMap.Add(DeviceType.iPodTouchUnknown, 512);
      m_DeviceMemoryMap.Add(DeviceType.iPhone4, 512);
      m_DeviceMemoryMap.Add(DeviceType.iPhone4S, 512);
      m_DeviceMemoryMap.Add(DeviceType.iPad2Gen, 512);
      m_DeviceMemoryMap.Add(DeviceType.iPadMini1Gen, 512);
      m_DeviceMemoryMap.Add(DeviceType.iPadMini2Gen, 1024);
      m_DeviceMemoryMap.Add(DeviceType.iPad3Gen, 1024);
      m_DeviceMemoryMap.Add(DeviceType.iPad4Gen, 1024);
      m_DeviceMemoryMap.Add(DeviceType.iPadAir1, 1024);
      m_DeviceMemoryMap.Add(DeviceType.iPadUnknown, 1024);
      m_DeviceMemoryMap.Add(DeviceType.iPhone5, 1024);
      m_DeviceMemoryMap.Add(DeviceType.iPhone5s, 1024);
      m_DeviceMemoryMap.Add(DeviceType.iPhone5c, 1024);
      m_DeviceMemoryMap.Add(DeviceType.iPhone6, 1024);
      m_DeviceMemoryMap.Add(DeviceType.iPhone6Plus, 1024);
      m_DeviceMemoryMap.Add(DeviceType.iPodTouch6Gen, 1024);
      m_DeviceMemoryMap.Add(DeviceType.iPadMini3Gen, 1024);
      m_DeviceMemoryMap.Add(DeviceType.iPhoneUnknown, 1024);
      m_DeviceMemoryMap.Add(DeviceType.AppleTV, 2048);
      m_DeviceMemoryMap.Add(DeviceType.iPad5Gen, 2048);
      m_DeviceMemoryMap.Add(DeviceType.iPadAir2, 2048);
      m_DeviceMemoryMap.Add(DeviceType.iPadMini4Gen, 2048);
      m_DeviceMemoryMap.Add(DeviceType.iPhone6S, 2048);
      m_DeviceMemoryMap.Add(DeviceType.iPhone6SPlus, 2048);
      m_DeviceMemoryMap.Add(DeviceType.iPhone7, 2048);
      m_DeviceMemoryMap.Add(DeviceType.iPhone8, 2048);
      m_DeviceMemoryMap.Add(DeviceType.iPhoneSE1Gen, 2048);
      m_DeviceMemoryMap.Add(DeviceType.iPadPro10Inch1Gen, 2048);
      m_DeviceMemoryMap.Add(DeviceType.iPhone7Plus, 3072);
      m_DeviceMemoryMap.Add(DeviceType.iPhone8Plus, 3072);
      m_DeviceMemoryMap.Add(DeviceType.iPhoneX, 3072);
      m_DeviceMemoryMap.Add(DeviceType.iPadPro10Inch2Gen, 4096);
      m_DeviceMemoryMap.Add(DeviceType.iPadPro1Gen, 4096);
      m_DeviceMemoryMap.Add(DeviceType.iPadPro2Gen, 4096);
      m_DeviceMemoryMap.Add(DeviceType.iOSUnknown, 1024);
      m_DeviceMemoryMap.Add(DeviceType.Other, 1024);

      // The memory table must be filled before this call, because DetectHardwareInfo's last step
      // looks up the detected device type in it.
      DetectHardwareInfo();
      Landano.Hardware.Device.UpdateStatus();
   }

	/// <summary>
	/// The constructor stores itself in m_Instance, so the result of new is not needed here.
	/// </summary>
	public static HardwareManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				new HardwareManager();
			}
			return m_Instance;
		}
	}

	~HardwareManager()
	{
		m_DeviceMemoryMap.Clear();
		m_DeviceMemoryMap = null;

      m_Instance = null;
	}

	/// <summary>
	/// Lets callers check for an instance without creating one as a side effect.
	/// </summary>
	public static bool IsInstanceNull
	{
		get
		{
			return m_Instance == null;
		}
	}

	// check resolution type 1X, 2X,...
	public bool IsRunning1xResolution()
	{
		return ( m_ScreenResolutionType == eScreenResolutionType.REZ_1X );
	}

	public bool IsRunning2xResolution()
	{
		return ( m_ScreenResolutionType == eScreenResolutionType.REZ_2X );
	}

	public bool IsRunning4xResolution()
	{
		return ( m_ScreenResolutionType == eScreenResolutionType.REZ_4X );
	}

	/// <summary>
	/// True when the given type's table entry is at least this device's memory, meaning this device
	/// has no more memory than that type. A type that is not in the table makes the indexer throw
	/// KeyNotFoundException.
	/// </summary>
	public bool IsWorstOrEqualtInMemoryThen(DeviceType type)
	{
		return (m_DeviceMemoryMap[type] >= m_HardwareMemory);
	}

   public bool IsWorstOrEqualInMemoryThen(int memorySize)
   {
      return (memorySize >= m_HardwareMemory);
   }

	// Low end devices are: iPad1, ipad2 and iphone4 => 512
	public bool IsLowEndDevice()
	{
		// Compares against the 512 MB entry, so a device counts as low end only at 512 MB or less.
		// For example, an Android device reporting 3000 MB is not low end.
		return IsWorstOrEqualtInMemoryThen(DeviceType.iPhone4S);
	}

	public bool IsPortrait()
	{
		bool bret = false;

		if ( Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown )
		{
			bret = true;
		}
		else if ( Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeLeft
			|| Screen.orientation == ScreenOrientation.LandscapeRight )
		{
			bret = false;
		}

		return bret;
	}


	public bool DeviceHasCamera()
	{
		// Starts as true, so any device type not listed below, Android included, is reported as
		// having a camera.
		bool hasCamera = true;
		
		switch(m_DeviceType)
		{
         
			case DeviceType.iPodTouch1Gen:
			case DeviceType.iPodTouch2Gen:
			case DeviceType.iPodTouch3Gen:
			case DeviceType.iPad1Gen:
			case DeviceType.AppleTV:
			case DeviceType.Other:
				hasCamera = false;
				break;
		}
		return hasCamera;
	}


	public Dictionary<string, string> GetDeviceInfo()
	{
		// Builds a new dictionary of six entries on every call, read live from SystemInfo and
		// NativeLocale.
		Dictionary<string, string> DeviceInfo = new Dictionary<string, string>()
		{
			{ "Model",					SystemInfo.deviceModel},
			{ "Operating System",	SystemInfo.operatingSystem},
			{ "Processor Count",		SystemInfo.processorCount.ToString()},
			{ "Processor Type",		SystemInfo.processorType},
			{ "Approximate Memory (MB)", SystemInfo.systemMemorySize.ToString()},
			{ "Country Code",		NativeLocale.GetCountryCode()},
		};
		return DeviceInfo;
	}

	//if devices dpi  is 0 then it is emulator so return as phone default size
	public float GetDeviceScreenSize()
	{
		// Takes the diagonal in pixels and divides it by dots per inch to get inches. For example,
		// 1080x1920 gives a diagonal of about 2203 px, which at 440 dpi is about 5.0 inches.
		float widthSquared = Screen.width * Screen.width;
		float heightSquared = Screen.height * Screen.height;
		float screenSize = Mathf.Sqrt(widthSquared + heightSquared);

		// When Unity reports 0 dpi, 1.0 is returned instead; this is below TABLET_MIN_SIZE, so
		// such a device is never a tablet.
		if(Screen.dpi == 0)
		{
			return 1.0f;
		}
		else
		{
			return (screenSize / Screen.dpi);
		}
	}

	public bool IsTablet()
	{
		// A 2048x1536 screen at 264 dpi has a 2560 px diagonal, which is about 9.7 inches, so it
		// counts as a tablet.
		return ( GetDeviceScreenSize() > TABLET_MIN_SIZE );
	}

	public string GetOSVersion()
	{
		string sOsVersion = SystemInfo.operatingSystem;
		// For Android the prefix is removed and the text is cut at the first space, so "Android OS
		// 9 / API-28" becomes "9". Other platforms get the full string back.
		if ( sOsVersion.Contains("Android OS ") )
		{
			sOsVersion = sOsVersion.Replace("Android OS ", string.Empty);
			int iVEnd = sOsVersion.IndexOf(' ');
			sOsVersion = sOsVersion.Substring( 0, iVEnd );
		}
			
		return sOsVersion;
	}

	public float iOSVersion()
	{
		float fiOSVersion = -1f;
      
		string sOsVersion = SystemInfo.operatingSystem;
		if (sOsVersion.Contains("iOS"))
		{
			sOsVersion = sOsVersion.Replace("iOS ", string.Empty);
		}
		else
			sOsVersion = sOsVersion.Replace("iPhone OS ", string.Empty);

		// Only the major part is kept: "iOS 12.1" becomes "12.1", is split into "12" and "1", and
		// returns 12.
		string[] subVersions = sOsVersion.Split('.');

		// TryParse writes 0 to its out value when parsing fails, so an unparsable string returns
		// 0.
		float.TryParse(subVersions[0], out fiOSVersion);
		return fiOSVersion;
	}

	private void DetectHardwareInfo()
	{
		// SetDeviceType must run first, because the memory lookup below uses m_DeviceType. It only
		// ever yields Android or Other, and both are keys in the table.
		SetDeviceType();
		CalculateResolutionAndRatio();
		SetHardwareLocale();
		m_HardwareMemory = m_DeviceMemoryMap[m_DeviceType];
	}

	private void SetHardwareLocale()
	{

		m_HardwareLocale = DEFAULT_LOCALE;
		m_HardwareLanguage = DEFAULT_LANGUAGE;

		// Android-only Java call; the defaults above are kept when it gives no locale.
		AndroidJavaClass OptionManager = new AndroidJavaClass("com.HardwareManager.LandanoHardwareManager");
		m_HardwareLocale = OptionManager.CallStatic<string>("GetHardwareLocale") ?? DEFAULT_LOCALE;

		// A language part of "in" is rewritten as "id", so "in_ID" becomes "id_ID".
		string[] parts = m_HardwareLocale.Split('_');

		if (parts.Length > 0 && parts[0].CompareTo("in") == 0)
		{
			parts[0] = "id"; // Google Play uses id as Indonesia, rest of the game uses in.
			m_HardwareLocale = string.Join("_", parts);
		}
		
		m_HardwareLocale = m_HardwareLocale.Replace("#", string.Empty);

		// Moves the script part in front of the region. For example, "zh_CN_#Hans" loses its '#'
		// above to become "zh_CN_Hans", and this step turns it into "zh_Hans_CN". Only locales
		// with exactly three parts are changed.
		if(m_HardwareLocale.ToUpper().EndsWith("HANS") || m_HardwareLocale.ToUpper().EndsWith("HANT"))
		{
			parts = m_HardwareLocale.Split('_');
			if(parts.Length == 3)
			{
				m_HardwareLocale = string.Format("{0}_{1}_{2}", parts[0], parts[2], parts[1]);
			}
		}	
	}

	private void CalculateResolutionAndRatio()
	{
		float screenResolution;

		// Uses the longer side so the class does not depend on orientation; 1920x1080 and
		// 1080x1920 both give 1920, which is REZ_4X.
		if(Screen.width > Screen.height)
			screenResolution = Screen.width;	
		else
			screenResolution = Screen.height; 

		if(screenResolution <= RESOLUTION_BASE_1X)
     	{
		    m_ScreenResolutionType = eScreenResolutionType.REZ_1X;
		}
		else if(screenResolution <= RESOLUTION_BASE_2X)
		{
			m_ScreenResolutionType = eScreenResolutionType.REZ_2X;
		}
		else
		{
			m_ScreenResolutionType = eScreenResolutionType.REZ_4X;	
		}

		// Inverting the ratio in portrait keeps it at 1 or above: 1080/1920 = 0.5625 becomes
		// 1.777. A square screen gives 1.
		float widthOverHeight = (float)Screen.width / (float)Screen.height;

		if(Screen.width > Screen.height)
		{
			m_ScreenRatio = widthOverHeight;
		}
		else
		{
			m_ScreenRatio = 1.0f/widthOverHeight;
		}
      
	}

	private void SetDeviceType()
	{
		// Only Android gets its own type here; every other platform keeps Other, which maps to
		// 1024 MB and to no camera.
		DeviceType deviceType = DeviceType.Other;

		if(UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer)
		{
		}
		else if(UnityEngine.Application.platform == RuntimePlatform.Android)
		{
			deviceType = DeviceType.Android;
		}
	
		m_DeviceType = deviceType;
	}
}
