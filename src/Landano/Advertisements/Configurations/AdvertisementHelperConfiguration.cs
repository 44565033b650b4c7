/*
 * Loads advertisement settings from the configuration that its Key override names
 * "AdvertisementHelper". These cover the enable flag, interstitial spacing, warning and age-gate
 * options, ad services, location lists, cache checks, priority mode and conditional location
 * rules. LoadFromJsonFile copies each value from the parsed table into a private field, passing
 * the matching Defaults entry as the fallback. The properties return those fields, except
 * AdPriorityType, which turns the stored string into a PriorityType. Service names and the
 * priority string are upper-cased during the load, and each conditional rule is built by
 * AdvertisementAdConfig.ConditionalRule.FromHashtable.
 */
using System.Collections;
using System.Collections.Generic;
using Landano.Advertisements.Configurations;
using TelraTia.AgeGates;
using TelraTia.Configurations;
using TelraTia.Extensions;
using TelraTia.JsonUtilities;
using UnityEngine;
using AdvertisementAdConfig = Landano.Advertisements.Configurations.AdvertisementAdConfig;

namespace Landano.Advertisements.Configurations
{
    public class AdvertisementHelperConfiguration : SwrveDynamicConfiguration
    {
        /// <summary>
        /// AdPriorityType matches these names against an upper-cased string with a case-sensitive
        /// check, so a member whose name has lower-case letters could never be selected.
        /// </summary>
        public enum PriorityType { NONE, CYCLE, WATERFALL }
        
        private const string CONFIG_FILENAME = "AdvertisementHelper";

        private static class Keys
        {
            public const string ENABLED = "Enabled";
            public const string SECONDS_BETWEEN_INTERSTITIALS = "SecondsBetweenInterstitials";
            public const string ADVERTISEMENT_WARNING_ENABLED = "AdvertisementWarningEnabled";
            public const string CHALLENGE_TYPE = "ChallengeType";
            public const string EXIT_ON_ADVERTISEMENT_AGE_GATE_FAIL = "ExitOnAdvertisementAgeGateFail";
            public const string REMOVE_ADVERTISEMENT_ON_AGE_GATE_FAIL = "RemoveAdvertisementOnAgeGateFail";
            public const string ADVERTISEMENT_WARNING_SHOW_ONCE = "AdvertisementWarningShowOnce";
            public const string ADVERTISEMENT_WARNING_FREQUENCY = "AdvertisementWarningFrequency";
            public const string LIST_OF_AD_SERVICES = "ListOfAdServices";
            public const string LIST_OF_DISABLED_LOCATIONS = "ListOfDisabledLocations";
            public const string LIST_OF_ENABLED_TELEMETRY_LOCATIONS = "ListOfEnabledTelemetryLocations";
            public const string FILTER_ACTIONS = "FilterActions";
            public const string REMOVE_STORE_ADVERTISEMENT_TEXT = "RemoveStoreAdvertisementText";
            public const string CHECK_CACHE_STATUS_EVERY_SESSION = "CheckCacheStatusEverySession";
            public const string PRIORITY_TYPE = "PriorityType";
            public const string HOURLY_INTERVAL_TO_CHECK_CACHE_STATUS = "HourlyIntervalToCheckCacheStatus";
            public const string ADULTHOOD_AGE = "AdulthoodAge";
            public const string REMOVE_ADS_BANNER_OVERRIDE_KEY = "RemoveAdsBannerOverrideKey";
            public const string INTRO_ADVERTISEMENT_TIME_OUT_TIME = "IntroAdvertisementTimeOutTime";
            public const string CONDITIONAL_LOCATIONS = "ConditionalLocations";
            public const string WARNING_VIEW_ACTION = "WarningViewAction";
        }

        private static class Defaults
        {
            public const bool ENABLED = false;
            public const int SECONDS_BETWEEN_INTERSTITIALS = 0;
            public const bool ADVERTISEMENT_WARNING_ENABLED = false;
            public const AgeGate.eChallengeType CHALLENGE_TYPE = AgeGate.eChallengeType.DEFAULT;
            public const int ADVERTISEMENT_WARNING_FREQUENCY = 1;
            public const int ADULTHOOD_AGE = 14;
            public const bool EXIT_ON_ADVERTISEMENT_AGE_GATE_FAIL = false;
            public const bool REMOVE_ADVERTISEMENT_ON_AGE_GATE_FAIL = false;
            public const bool ADVERTISEMENT_WARNING_SHOW_ONCE = false;
            public const bool REMOVE_STORE_ADVERTISEMENT_TEXT = false;
            public const bool CHECK_CACHE_STATUS_EVERY_SESSION = false;
            public const double HOURLY_INTERVAL_TO_CHECK_CACHE_STATUS = 0d;
            public const string REMOVE_ADS_BANNER_OVERRIDE_KEY = "";
            public const int INTRO_ADVERTISEMENT_TIME_OUT_TIME = 5;
            public const AdvertisementAdConfig.eWarningViewAction WARNING_VIEW_ACTION = AdvertisementAdConfig.eWarningViewAction.NONE;

            /// <summary>
            /// Used only when the key is absent or holds a Hashtable; the Hashtable path keeps this
            /// casing, while the other path upper-cases it.
            /// </summary>
            public static ArrayList LIST_OF_AD_SERVICES = new ArrayList
            {
                "DefaultService"
            };
            /// <summary>
            /// Stored as the enum name string "WATERFALL", so it can serve as a string fallback and
            /// still parse in AdPriorityType.
            /// </summary>
            public static string PRIORITY_TYPE = PriorityType.WATERFALL.ToString();
            /// <summary>
            /// These static lists and the Hashtable below are handed out by reference. Every
            /// instance that keeps a default shares the same object, and a change made through a
            /// getter reaches all of them.
            /// </summary>
            public static ArrayList LIST_OF_DISABLED_LOCATIONS = new ArrayList
            {
                "Parent",
                "Generic_AllTabs",
                "Generic_Settings",
                "Generic_StoreBanner",
                "Generic_Store",
                "Generic_FAQ"
            };
            public static ArrayList LIST_OF_ENABLED_TELEMETRY_LOCATIONS = new ArrayList(0);
            public static Hashtable FILTER_ACTIONS = new Hashtable();
            public static AdvertisementAdConfig.ConditionalRule[] CONDITIONAL_LOCATIONS = new AdvertisementAdConfig.ConditionalRule[0];
        }

        private bool m_Enabled = Defaults.ENABLED;
        private int m_SecondsBetweenInterstitials = Defaults.SECONDS_BETWEEN_INTERSTITIALS;
        private bool m_AdvertisementWarningEnabled = Defaults.ADVERTISEMENT_WARNING_ENABLED;
        private AgeGate.eChallengeType m_ChallengeType = Defaults.CHALLENGE_TYPE;
        private bool m_ExitOnAdvertisementAgeGateFail = Defaults.EXIT_ON_ADVERTISEMENT_AGE_GATE_FAIL;
        private bool m_RemoveAdvertisementOnAgeGateFail = Defaults.REMOVE_ADVERTISEMENT_ON_AGE_GATE_FAIL;
        private bool m_AdvertisementWarningShowOnce = Defaults.ADVERTISEMENT_WARNING_SHOW_ONCE;
        /// <summary>
        /// Fields start at their Defaults value until a load sees a non-empty table.
        /// </summary>
        private int m_AdvertisementWarningFrequency = Defaults.ADVERTISEMENT_WARNING_FREQUENCY;
        /// <summary>
        /// Starts empty rather than from Defaults.LIST_OF_AD_SERVICES, so AdServices has no entries
        /// until a load with a non-empty table runs.
        /// </summary>
        private List<string> m_AdServices = new List<string>();
        private ArrayList m_ListOfDisabledLocations = Defaults.LIST_OF_DISABLED_LOCATIONS;
        private ArrayList m_ListOfEnabledTelemetryLocations = Defaults.LIST_OF_ENABLED_TELEMETRY_LOCATIONS;
        private Hashtable m_FilterActions = Defaults.FILTER_ACTIONS;
        private bool m_RemoveStoreAdvertisementText = Defaults.REMOVE_STORE_ADVERTISEMENT_TEXT;
        private bool m_CheckCacheStatusEverySession = Defaults.CHECK_CACHE_STATUS_EVERY_SESSION;
        private string m_PriorityType = Defaults.PRIORITY_TYPE;
        private double m_HourlyIntervalToCheckCacheStatus = Defaults.HOURLY_INTERVAL_TO_CHECK_CACHE_STATUS;
        private int m_AdulthoodAge = Defaults.ADULTHOOD_AGE;
        private string m_RemoveAdsBannerOverrideKey = Defaults.REMOVE_ADS_BANNER_OVERRIDE_KEY;
        private int m_IntroAdvertisementTimeOutTime = Defaults.INTRO_ADVERTISEMENT_TIME_OUT_TIME;
        /// <summary>
        /// Has no initializer, so ConditionalLocations returns null until a load with a non-empty
        /// table sets it.
        /// </summary>
        private AdvertisementAdConfig.ConditionalRule[] m_ConditionalLocations;
        private AdvertisementAdConfig.eWarningViewAction m_WarningViewAction = Defaults.WARNING_VIEW_ACTION;
        
        public bool Enabled { get { return m_Enabled; } }
        public int SecondsBetweenInterstitials { get { return m_SecondsBetweenInterstitials; } }
        public bool AdvertisementWarningEnabled { get { return m_AdvertisementWarningEnabled; } }
        public AgeGate.eChallengeType ChallengeType { get { return m_ChallengeType; } }
        public bool ExitOnAdvertisementAgeGateFail { get { return m_ExitOnAdvertisementAgeGateFail; } }
        public bool RemoveAdvertisementOnAgeGateFail { get { return m_RemoveAdvertisementOnAgeGateFail; } }
        public bool AdvertisementWarningShowOnce { get { return m_AdvertisementWarningShowOnce; } }
        public int AdvertisementWarningFrequency { get { return m_AdvertisementWarningFrequency; } }
        public List<string> AdServices { get { return m_AdServices; } }
        public ArrayList ListOfDisabledLocations { get { return m_ListOfDisabledLocations; } }
        public ArrayList ListOfEnabledTelemetryLocations { get { return m_ListOfEnabledTelemetryLocations; } }
        public Hashtable FilterActions { get { return m_FilterActions; } }
        public bool RemoveStoreAdvertisementText { get { return m_RemoveStoreAdvertisementText; } }
        public bool CheckCacheStatusEverySession { get { return m_CheckCacheStatusEverySession; } }
        public PriorityType AdPriorityType
        {
            get
            {
                // WATERFALL is kept when m_PriorityType is null or not a PriorityType name.
                PriorityType priorityType = PriorityType.WATERFALL;
                // IsDefined with a string compares against member names case-sensitively, which is
                // why the value is upper-cased on load. A numeric string such as "1" is not a
                // name, so it also leaves WATERFALL.
                if (m_PriorityType != null && System.Enum.IsDefined(typeof(PriorityType), m_PriorityType))
                {
                    // m_PriorityType is upper-cased on load, so a value such as "cycle" parses to
                    // CYCLE.
                    priorityType = (PriorityType)System.Enum.Parse(typeof(PriorityType), m_PriorityType);
                }
                return priorityType;
            }
        }
        public double HourlyIntervalToCheckCacheStatus { get { return m_HourlyIntervalToCheckCacheStatus; } }
        public int AdulthoodAge { get { return m_AdulthoodAge; } }
        public string RemoveAdsBannerOverrideKey { get { return m_RemoveAdsBannerOverrideKey; } }
        public int IntroAdvertisementTimeOutTime { get { return m_IntroAdvertisementTimeOutTime; } }
        public AdvertisementAdConfig.ConditionalRule[] ConditionalLocations { get { return m_ConditionalLocations; } }
        public AdvertisementAdConfig.eWarningViewAction WarningViewAction { get { return m_WarningViewAction; } }


        protected override string Key { get { return CONFIG_FILENAME; } }
        protected override bool IsCacheEnabled { get { return false; } }

        /// <summary>
        /// A null file, null table or empty table leaves every field unchanged; in that case
        /// m_AdServices stays empty and m_ConditionalLocations stays null.
        /// </summary>
        protected override void LoadFromJsonFile(JSONFile jsonFile)
        {
            if (jsonFile != null)
            {
                Hashtable values = jsonFile.Values;
                if (values != null && values.Count > 0)
                {
                    m_Enabled = values.GetValue(Keys.ENABLED, Defaults.ENABLED);
                    m_SecondsBetweenInterstitials = values.GetValue(Keys.SECONDS_BETWEEN_INTERSTITIALS, Defaults.SECONDS_BETWEEN_INTERSTITIALS);
                    m_AdvertisementWarningEnabled = values.GetValue(Keys.ADVERTISEMENT_WARNING_ENABLED, Defaults.ADVERTISEMENT_WARNING_ENABLED);
                    m_ChallengeType = values.GetValue(Keys.CHALLENGE_TYPE, Defaults.CHALLENGE_TYPE);
                    m_ExitOnAdvertisementAgeGateFail = values.GetValue(Keys.EXIT_ON_ADVERTISEMENT_AGE_GATE_FAIL, Defaults.EXIT_ON_ADVERTISEMENT_AGE_GATE_FAIL);
                    m_RemoveAdvertisementOnAgeGateFail = values.GetValue(Keys.REMOVE_ADVERTISEMENT_ON_AGE_GATE_FAIL, Defaults.REMOVE_ADVERTISEMENT_ON_AGE_GATE_FAIL);
                    m_AdvertisementWarningShowOnce = values.GetValue(Keys.ADVERTISEMENT_WARNING_SHOW_ONCE, Defaults.ADVERTISEMENT_WARNING_SHOW_ONCE);
                    m_AdvertisementWarningFrequency = values.GetValue(Keys.ADVERTISEMENT_WARNING_FREQUENCY, Defaults.ADVERTISEMENT_WARNING_FREQUENCY);

                    // EMPTY_OBJECT is the fallback, so when GetValue returns it, GetType runs on a
                    // plain object and the list branch is taken. Only a value whose exact type is
                    // Hashtable selects the error branch.
                    if (values.GetValue<object>(Keys.LIST_OF_AD_SERVICES, EMPTY_OBJECT).GetType() == typeof(Hashtable))
                    {
                        Debudge.LogError("ListOfAdservices changed from Hashtable to List, refer above link to fix it");
                        // Falls back to the defaults without upper-casing, so this path gives
                        // "DefaultService", while an absent key through the else branch gives
                        // "DEFAULTSERVICE".
                        m_AdServices = Defaults.LIST_OF_AD_SERVICES.ToList<string>();
                    }
                    else
                    {
                        // Example: ["alpha", "Beta"] becomes ["ALPHA", "BETA"].
                        // ConditionalRule.FromHashtable upper-cases ServicesToCheck the same way,
                        // so both lists hold names in the same casing.
                        m_AdServices = values.GetValue(Keys.LIST_OF_AD_SERVICES, Defaults.LIST_OF_AD_SERVICES)
                            .ToList<string>()
                            .ConvertAll(a => a.ToUpper());
                    }

                    // The ArrayList and Hashtable values from the table are stored as GetValue
                    // returns them, with no element check or conversion here.
                    m_ListOfDisabledLocations = values.GetValue(Keys.LIST_OF_DISABLED_LOCATIONS, Defaults.LIST_OF_DISABLED_LOCATIONS);
                    m_ListOfEnabledTelemetryLocations = values.GetValue(Keys.LIST_OF_ENABLED_TELEMETRY_LOCATIONS, Defaults.LIST_OF_ENABLED_TELEMETRY_LOCATIONS);
                    m_FilterActions = values.GetValue(Keys.FILTER_ACTIONS, Defaults.FILTER_ACTIONS);
                    m_RemoveStoreAdvertisementText = values.GetValue(Keys.REMOVE_STORE_ADVERTISEMENT_TEXT, Defaults.REMOVE_STORE_ADVERTISEMENT_TEXT);
                    m_CheckCacheStatusEverySession = values.GetValue(Keys.CHECK_CACHE_STATUS_EVERY_SESSION, Defaults.CHECK_CACHE_STATUS_EVERY_SESSION);
                    // Example: "Waterfall" is stored as "WATERFALL". An unknown name such as
                    // "RANDOM" is stored as is, and AdPriorityType later reports WATERFALL for it.
                    // ToUpper needs the value read here to be a non-null string.
                    m_PriorityType = values.GetValue(Keys.PRIORITY_TYPE, Defaults.PRIORITY_TYPE).ToUpper();
                    m_HourlyIntervalToCheckCacheStatus = values.GetValue(Keys.HOURLY_INTERVAL_TO_CHECK_CACHE_STATUS, Defaults.HOURLY_INTERVAL_TO_CHECK_CACHE_STATUS);
                    m_AdulthoodAge = values.GetValue(Keys.ADULTHOOD_AGE, Defaults.ADULTHOOD_AGE);
                    m_RemoveAdsBannerOverrideKey = values.GetValue(Keys.REMOVE_ADS_BANNER_OVERRIDE_KEY, Defaults.REMOVE_ADS_BANNER_OVERRIDE_KEY);
                    m_IntroAdvertisementTimeOutTime = values.GetValue(Keys.INTRO_ADVERTISEMENT_TIME_OUT_TIME, Defaults.INTRO_ADVERTISEMENT_TIME_OUT_TIME);
                    // The raw value is cast to ArrayList, so a value of another type throws
                    // InvalidCastException. A null or empty list leaves m_ConditionalLocations
                    // unchanged before the null check below.
                    if (values.Contains(Keys.CONDITIONAL_LOCATIONS))
                    {
                        ArrayList conditionalLocationsArray = (ArrayList)values[Keys.CONDITIONAL_LOCATIONS];
                        if (conditionalLocationsArray != null && conditionalLocationsArray.Count > 0)
                        {
                            m_ConditionalLocations = new AdvertisementAdConfig.ConditionalRule[conditionalLocationsArray.Count];

                            for (int i = 0; i < conditionalLocationsArray.Count; i++)
                            {
                                // Each element passes through "as Hashtable", so an element of
                                // another type reaches FromHashtable as null, and its first
                                // table.Contains call then throws NullReferenceException. Example:
                                // two rule tables give a two-rule array in list order.
                                m_ConditionalLocations[i] = AdvertisementAdConfig.ConditionalRule.FromHashtable(conditionalLocationsArray[i] as Hashtable);
                            }
                        }
                    }
                    // Runs after the list branch, so the empty default is used when the key is
                    // absent, null or an empty list on the first load. On a later load with no
                    // usable list, the previous rules are kept instead.
                    if (m_ConditionalLocations == null)
                    {
                        m_ConditionalLocations = Defaults.CONDITIONAL_LOCATIONS;
                    }

                    m_WarningViewAction = values.GetValue(Keys.WARNING_VIEW_ACTION, Defaults.WARNING_VIEW_ACTION);
                }
            }
        }

        /// <summary>
        /// C# runs this static initializer before the field is first read, so it is ready when
        /// LoadFromJsonFile passes it as the type-check fallback.
        /// </summary>
        private static object EMPTY_OBJECT = new object();
    }
}
