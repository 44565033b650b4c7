/*
 * Holds the store front's three display flags (age gate, prices, sale tags) as a singleton
 * instance that is created and loaded once after the first scene loads. OnApplicationLaunch
 * creates the instance through DynamicConfiguration.Create and calls Load on it. LoadFromJsonFile
 * is the override that reads each flag from a JSON values table, using the flag's name from Keys
 * and its fallback from Defaults. Callers read the flags through Instance and the read-only
 * properties.
 */
using TelraTia.Configurations;
using TelraTia.Extensions;
using TelraTia.JsonUtilities;
using System.Collections;
using UnityEngine;

namespace TelraTia.StoreFront.Configurations
{
    /// <summary>
    /// StoreFrontConfiguration scriptable object; contains individual designer-configurable member variables used by the app.
    /// </summary>
    [CreateAssetMenu(fileName = "StoreFrontConfiguration", menuName = "ScriptableObjects/StoreFront/StoreFrontConfiguration", order = 0)]
    public class StoreFrontConfiguration : SwrveDynamicConfiguration
    {
        #region Private Fields

        /// <summary>
        /// Null until OnApplicationLaunch runs, so Instance returns null to any caller reached
        /// before the first scene has loaded.
        /// </summary>
        private static StoreFrontConfiguration m_Instance = null;

        #endregion

        #region Private Members

        /// <summary>
        /// The initial values of the three flags match the Defaults constants.
        /// </summary>
        [Tooltip("Flag indicating whether or not an AgeGate is required.")]
        [SerializeField]
        [ReadOnly]
        private bool m_ShouldDisplayAgeGate = true;

        [Tooltip("Flag indicating whether or not prices should be displayed.")]
        [SerializeField]
        [ReadOnly]
        private bool m_ShouldDisplayPrices = true;

        [Tooltip("Flag indicating whether or not sale tags should be displayed.")]
        [SerializeField]
        [ReadOnly]
        private bool m_ShouldDisplaySaleTags = false;

        #endregion

        #region Private Constants

        private const string CONFIG_FILENAME = "StoreFront";

        #endregion

        #region Public Static Properties

        public static StoreFrontConfiguration Instance
        {
            get { return m_Instance; }
        }

        #endregion

        #region Public Properties

        public bool ShouldDisplayAgeGate
        {
            get { return m_ShouldDisplayAgeGate; }
        }

        public bool ShouldDisplayPrices
        {
            get { return m_ShouldDisplayPrices; }
        }

        public bool ShouldDisplaySaleTags
        {
            get { return m_ShouldDisplaySaleTags; }
        }

        /// <summary>
        /// Hands the base class CONFIG_FILENAME as this configuration's key.
        /// </summary>
        protected override string Key
        {
            get { return CONFIG_FILENAME; }
        }

        #endregion

        #region Protected Methods

        protected override void LoadFromJsonFile(JSONFile jsonFile)
        {
            // A null file or a null Values table skips every assignment, so all three flags keep
            // their current values instead of being reset to the defaults.
            if (jsonFile != null)
            {
                Hashtable rJsonValues = jsonFile.Values;
                if (rJsonValues != null)
                {
                    // Each flag is read by its Keys name, with the matching Defaults constant
                    // passed as the fallback value.
                    m_ShouldDisplayAgeGate = rJsonValues.GetValue(Keys.SHOULD_DISPLAY_AGE_GATE, Defaults.SHOULD_DISPLAY_AGE_GATE);
                    m_ShouldDisplayPrices = rJsonValues.GetValue(Keys.SHOULD_DISPLAY_PRICES, Defaults.SHOULD_DISPLAY_PRICES);
                    m_ShouldDisplaySaleTags = rJsonValues.GetValue(Keys.SHOULD_DISPLAY_SALE_TAGS, Defaults.SHOULD_DISPLAY_SALE_TAGS);
                }
            }
        }

        #endregion

        #region Private Methods

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        private static void OnApplicationLaunch()
        {
            // The null check means repeated calls create and load only one instance.
            if (m_Instance == null)
            {
                m_Instance = DynamicConfiguration.Create<StoreFrontConfiguration>();
                m_Instance.Load();
            }
        }
        #endregion

        #region Private Definitions
        /// <summary>
        /// Defaults and Keys are paired by constant name, so a new flag needs an entry in both,
        /// plus a field, a property and a GetValue line.
        /// </summary>
        private static class Defaults
        {
            public const bool SHOULD_DISPLAY_AGE_GATE = true;
            public const bool SHOULD_DISPLAY_PRICES = true;
            public const bool SHOULD_DISPLAY_SALE_TAGS = false;
        }

        private static class Keys
        {
            public const string SHOULD_DISPLAY_AGE_GATE = "ShouldDisplayAgeGate";
            public const string SHOULD_DISPLAY_PRICES = "ShouldDisplayPrices";
            public const string SHOULD_DISPLAY_SALE_TAGS = "ShouldDisplaySaleTags";
        }
        #endregion
    }
}
