/*
 * Holds the settings shared by ad-service wrapper configurations and fills them from a parsed JSON
 * table when the SwrveDynamicConfiguration base calls LoadFromJsonFile. Each field starts at its
 * Defaults value, and a load runs only when the file is non-null and its table has at least one
 * entry. Scalar settings are re-read on every such load, with their Defaults value passed as the
 * fallback. The location and string lists are replaced only when their key is present, so an
 * absent list keeps whatever an earlier load or the defaults left. Concrete subclasses inherit
 * this loading and can reuse the protected Keys and Defaults tables.
 */
using TelraTia.Configurations;
using System.Collections;
using TelraTia.Extensions;
using TelraTia.JsonUtilities;
using UnityEngine;

namespace Landano.Advertisements.Configurations
{
    public abstract class AdWrapperConfiguration : SwrveDynamicConfiguration
    {
        /// <summary>
        /// Misspelled key, read only when Keys.INTERSTITIALS_FIRST_RUN is absent from the table;
        /// see LoadFromJsonFile.
        /// </summary>
        private const string INTERSITIALS_FIRST_RUN = "IntersitialsFirstRun";

        /// <summary>
        /// JSON key names for each setting; protected so derived configurations can read the same
        /// names.
        /// </summary>
        protected class Keys
        {
            public const string ENABLED = "Enabled";
            public const string SDK_PRIMARY_ID = "SDKPrimaryID";
            public const string SDK_SECONDARY_ID = "SDKSecondaryID";
            public const string TEST_MODE_ENABLED = "TestModeEnabled";
            public const string SHOW_ADS_BEFORE_FREE_LOOP = "ShowAdsBeforeFreeLoop";
            public const string USE_ADVERTISEMENT_BUTTON = "UseAdvertisementButton";
            public const string INTERSTITIALS_FIRST_RUN = "InterstitialsFirstRun";
            public const string INTERSTITIALS_TIME_INTERVAL = "InterstitialsTimeInterval";
            public const string AD_HANDLER_WAIT_TIME = "AdHandlerWaitTime";
            public const string LOCATIONS = "Locations";
            public const string ALWAYS_SHOW_LOCATIONS = "AlwaysShowLocations";
            public const string IGNORE_TIME_LOCATIONS = "IgnoreTimeLocations";
            public const string IGNORE_FREQUENCIES = "IgnoreFrequencies";
            public const string PARAMETERS = "Parameters";
        }

        /// <summary>
        /// Fallback values, used both as the fields' initial values and as the GetValue fallback
        /// argument during a load.
        /// </summary>
        protected class Defaults
        {
            public const bool ENABLED = false;
            public const string SDK_PRIMARY_ID = "";
            public const string SDK_SECONDARY_ID = "";
            public const bool SHOW_ADS_BEFORE_FREE_LOOP = false;
            public const bool INTERSTITIALS_FIRST_RUN = false;
            public const int INTERSTITIALS_TIME_INTERVAL = 0;
            public const int AD_HANDLER_WAIT_TIME = 10;
            public const bool USE_ADVERTISEMENT_BUTTON = false;
            public const bool TEST_MODE_ENABLED = false;

    	    /// <summary>
    	    /// This is static and not readonly, so this one array object is shared by every
    	    /// instance whose m_Locations was never replaced; it holds a single AdEntry.Empty
    	    /// rather than being empty.
    	    /// </summary>
    	    public static AdConfig.AdEntry[] LOCATIONS = new AdConfig.AdEntry[]
    	    {
    		    AdConfig.AdEntry.Empty
    	    };
            /// <summary>
            /// These empty arrays are likewise shared by reference by every instance that never saw
            /// the matching key.
            /// </summary>
            public static string[] ALWAYS_SHOW_LOCATIONS = new string[] { };
            public static string[] IGNORE_TIME_LOCATIONS = new string[] { };
            public static string[] IGNORE_FREQUENCIES = new string[] { };
            public static string[] PARAMETERS = new string[] { };
        }

        private bool m_Enabled = Defaults.ENABLED;
        private bool m_TestModeEnabled = Defaults.TEST_MODE_ENABLED;
        private bool m_ShowAdsBeforeFreeLoop = Defaults.SHOW_ADS_BEFORE_FREE_LOOP;
        private bool m_UseAdvertisementButton = Defaults.USE_ADVERTISEMENT_BUTTON;
        private bool m_InterstitialsFirstRun = Defaults.INTERSTITIALS_FIRST_RUN;
        private int m_InterstitialsTimeInterval = Defaults.INTERSTITIALS_TIME_INTERVAL;
        private string m_SDKPrimaryID = Defaults.SDK_PRIMARY_ID;
        private string m_SDKSecondaryID = Defaults.SDK_SECONDARY_ID;
        private int m_AdHandlerWaitTime = Defaults.AD_HANDLER_WAIT_TIME;
        /// <summary>
        /// Starts as the shared Defaults.LOCATIONS array, so writing into the array returned by
        /// Locations would change it for all instances still on the default.
        /// </summary>
        private AdConfig.AdEntry[] m_Locations = Defaults.LOCATIONS;
        private string[] m_AlwaysShowLocations = Defaults.ALWAYS_SHOW_LOCATIONS;
        private string[] m_IgnoreTimeLocations = Defaults.IGNORE_TIME_LOCATIONS;
        private string[] m_IgnoreFrequencies = Defaults.IGNORE_FREQUENCIES;
        private string[] m_Parameters = Defaults.PARAMETERS;


        protected AdWrapperConfiguration(){}

        protected override bool IsCacheEnabled { get { return false; } }
        public string[] AlwaysShowLocations { get { return m_AlwaysShowLocations; } }
        public bool Enabled { get { return m_Enabled; } }
        public string[] IgnoreFrequencies { get { return m_IgnoreFrequencies; } }
        public bool InterstitialsFirstRun { get { return m_InterstitialsFirstRun; } }
        public int InterstitialsTimeInterval { get { return m_InterstitialsTimeInterval; } }
        public int AdHandlerWaitTime { get { return m_AdHandlerWaitTime; } }
        public AdConfig.AdEntry[] Locations { get { return m_Locations; } }
        public string[] Parameters { get { return m_Parameters; } }
        public string SDKPrimaryID { get { return m_SDKPrimaryID; } }
        public string SDKSecondaryID { get { return m_SDKSecondaryID; } }
        public bool ShowAdsBeforeFreeLoop { get { return m_ShowAdsBeforeFreeLoop; } }
        public bool TestModeEnabled { get { return m_TestModeEnabled; } }
        public string[] IgnoreTimeLocations { get { return m_IgnoreTimeLocations; } }
        public bool UseAdvertisementButton { get { return m_UseAdvertisementButton; } }

        /// <summary>
        /// A null file, a null table or an empty table returns at once and leaves every field as it
        /// was, including values from a previous load; otherwise missing keys fall back field by
        /// field.
        /// </summary>
        protected override void LoadFromJsonFile(JSONFile jsonFile)
        {
            if (jsonFile != null)
            {
                Hashtable values = jsonFile.Values;
                if (values != null && values.Count > 0)
                {
                    m_Enabled = values.GetValue(Keys.ENABLED, Defaults.ENABLED);
                    m_SDKPrimaryID = values.GetValue(Keys.SDK_PRIMARY_ID, Defaults.SDK_PRIMARY_ID);
                    m_SDKSecondaryID = values.GetValue(Keys.SDK_SECONDARY_ID, Defaults.SDK_SECONDARY_ID);
                    m_TestModeEnabled = values.GetValue(Keys.TEST_MODE_ENABLED, Defaults.TEST_MODE_ENABLED);
                    m_ShowAdsBeforeFreeLoop = values.GetValue(Keys.SHOW_ADS_BEFORE_FREE_LOOP, Defaults.SHOW_ADS_BEFORE_FREE_LOOP);
                    m_UseAdvertisementButton = values.GetValue(Keys.USE_ADVERTISEMENT_BUTTON, Defaults.USE_ADVERTISEMENT_BUTTON);
                    // Example: a table with only "IntersitialsFirstRun": true yields true plus the
                    // warning, while a table with "InterstitialsFirstRun" ignores the other
                    // spelling. The warning is logged whenever the correct key is absent, even
                    // when neither spelling is present; in that case the default false is used.
                    if (!values.ContainsKey(Keys.INTERSTITIALS_FIRST_RUN))
                    {
                        m_InterstitialsFirstRun = values.GetValue(INTERSITIALS_FIRST_RUN, Defaults.INTERSTITIALS_FIRST_RUN);

                        Debug.LogWarning("One of your AdWrapper configs (AppLovin, Chartboost, MoPub, Vungle) is using the old, incorrect spelling of 'IntersitialsFirstRun'. Please correct it to 'InterstitialsFirstRun'.");
                    }
                    else
                    {
                        m_InterstitialsFirstRun = values.GetValue(Keys.INTERSTITIALS_FIRST_RUN, Defaults.INTERSTITIALS_FIRST_RUN);
                    }
                    m_InterstitialsTimeInterval = values.GetValue(Keys.INTERSTITIALS_TIME_INTERVAL, Defaults.INTERSTITIALS_TIME_INTERVAL);
                    m_AdHandlerWaitTime = values.GetValue(Keys.AD_HANDLER_WAIT_TIME, Defaults.AD_HANDLER_WAIT_TIME);

                    // Locations is touched only when its key exists; if the key is absent, the
                    // previous array (initially Defaults.LOCATIONS) is kept.
                    if (values.ContainsKey(Keys.LOCATIONS))
                    {
                        if (values[Keys.LOCATIONS] != null)
                        {
                            // This is an exact type match: only an ArrayList itself takes this
                            // branch, and any other non-null value, including a subclass of
                            // ArrayList, goes to the Hashtable branch.
                            if (values[Keys.LOCATIONS].GetType() == typeof(ArrayList))
                            {
                                ArrayList locationsArray = (ArrayList)values[Keys.LOCATIONS];
                                m_Locations = new AdConfig.AdEntry[locationsArray.Count];
                                for (int i = 0; i < locationsArray.Count; i++)
                                {
                                    // Each element goes through "as Hashtable", so an element of
                                    // another type reaches AdEntry.FromHashtable as null. Example:
                                    // a list of three tables gives a three-entry array in the same
                                    // order.
                                    m_Locations[i] = AdConfig.AdEntry.FromHashtable(locationsArray[i] as Hashtable);
                                }
                            }
                            else
                            {
                                Debudge.LogError("Change your ad service locations from Hashtable to Arraylist");

                                // The value is read again through GetValue as a Hashtable, and
                                // only its values are kept while its keys are dropped. Because
                                // Hashtable enumeration order is unspecified, the order of
                                // m_Locations in this branch does not follow the JSON order.
                                Hashtable locationsHash = values.GetValue(Keys.LOCATIONS, new Hashtable());
                                var locationsArray = new ArrayList(locationsHash.Values);
                                m_Locations = new AdConfig.AdEntry[locationsArray.Count];
                                for (int i = 0; i < locationsArray.Count; i++)
                                {
                                    m_Locations[i] = AdConfig.AdEntry.FromHashtable(locationsArray[i] as Hashtable);
                                }
                            }
                        }
                        else
                        {
                            // A key present with a null value resets to the shared default array,
                            // unlike an absent key, which keeps the previous value.
                            m_Locations = Defaults.LOCATIONS;
                        }
                    }

                    // Each string list below casts the raw value straight to ArrayList and each
                    // element to string. A value of another type throws InvalidCastException, and
                    // a null value throws NullReferenceException at Count. A new array is built
                    // each time, so earlier contents are never mixed in.
                    if (values.Contains(Keys.ALWAYS_SHOW_LOCATIONS))
                    {
                        ArrayList alwaysShowLocations = (ArrayList)values[Keys.ALWAYS_SHOW_LOCATIONS];
                        m_AlwaysShowLocations = new string[alwaysShowLocations.Count];

                        for (int i = 0; i < m_AlwaysShowLocations.Length; i++)
                        {
                            // Example: ["a", "b"] yields the two-element array {"a", "b"} in list
                            // order; a null element stays null.
                            m_AlwaysShowLocations[i] = (string)alwaysShowLocations[i];
                        }
                    }

                    if (values.Contains(Keys.IGNORE_TIME_LOCATIONS))
                    {
                        ArrayList ignoreTimeLocations = (ArrayList)values[Keys.IGNORE_TIME_LOCATIONS];
                        m_IgnoreTimeLocations = new string[ignoreTimeLocations.Count];

                        for (int i = 0; i < m_IgnoreTimeLocations.Length; i++)
                        {
                            m_IgnoreTimeLocations[i] = (string)ignoreTimeLocations[i];
                        }
                    }

                    if (values.Contains(Keys.IGNORE_FREQUENCIES))
                    {
                        ArrayList ignoreFrequencies = (ArrayList)values[Keys.IGNORE_FREQUENCIES];
                        m_IgnoreFrequencies = new string[ignoreFrequencies.Count];

                        for (int i = 0; i < m_IgnoreFrequencies.Length; i++)
                        {
                            m_IgnoreFrequencies[i] = (string)ignoreFrequencies[i];
                        }
                    }

                    if (values.Contains(Keys.PARAMETERS))
                    {
                        ArrayList parameters = (ArrayList)values[Keys.PARAMETERS];
                        m_Parameters = new string[parameters.Count];

                        for (int i = 0; i < m_Parameters.Length; i++)
                        {
                            m_Parameters[i] = (string)parameters[i];
                        }
                    }
                }
            }
        }
    }
}
