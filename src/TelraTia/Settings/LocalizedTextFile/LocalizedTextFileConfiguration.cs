using UnityEngine;
using System.Text;
using System.Collections;
using System.Collections.Generic;

using TelraTia.Settings;
using TelraTia.Configurations;
using TelraTia.JsonUtilities;

using Landano.Localization;

namespace TelraTia.Settings.LocalizedTextFile
{
    /// <summary>
    /// Localized text file configuration.
    /// </summary>
    public abstract class LocalizedTextFileConfiguration : SwrveDynamicConfiguration
    {
        /// <summary>
        /// Keys used to load the configuration file.
        /// </summary>
        protected class Keys
        {
            /// <summary>
            /// Language code default value.
            /// </summary>
            public const string LANGUAGE_CODE = "EN";

        }

        /// <summary>
        /// Default values used when no configuration file is found.
        /// </summary>
        protected class Defaults
        {
            /// <summary>
            /// Language code default value.
            /// </summary>
            public static Hashtable LANGUAGE_CODE = new Hashtable()
            {
                { CONTENT_KEY, new ArrayList()
                     { string.Empty, string.Empty }
                }
            };
        }

        /// <summary>
        /// Tag used for logging debug information.
        /// </summary>
        private const string DEBUG_TAG = "LocalizedTextFileConfiguration";

        /// <summary>
        /// Format used for logging errors.
        /// </summary>
        private const string ERROR_LOG = "Could not load {0} from config file.";

        /// <summary>
        /// Language code.
        /// </summary>
        private const string DEFAULT_LANGUAGE_CODE = "EN";

        /// <summary>
        /// Content key.
        /// </summary>
        private const string CONTENT_KEY = "Content";

        /// <summary>
        /// LocalizationKey to find the title in the localization files.
        /// </summary>
        protected abstract string TitleLocalizationKey { get; }

        /// <summary>
        /// Maps language codes to content.
        /// </summary>
        private Dictionary<string, string> m_Content = new Dictionary<string, string>();

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>The title.</value>

        public string Title
        {
            get
            {
                // The title comes from the localization tables, not from the remote file.
                return LocalizationManager.Instance.GetLocalizedString(TitleLocalizationKey);
            }
        }

        /// <summary>
        /// Gets the content text.
        /// </summary>
        /// <value>The text.</value>

        public string Text
        {
            get
            {
                // The text is resolved on every read, so it follows language changes without
                // reloading.
                return GetLocalizedContent();
            }
        }

        /// <summary>
        /// Loads the configuration from a json file.
        /// </summary>
        /// <param name="jsonFile">Json file.</param>

        protected override void LoadFromJsonFile(JSONFile jsonFile)
        {
            // A null file returns before LoadContent, so the previously loaded content stays in
            // place.
            if (jsonFile != null)
            {
                LoadContent(jsonFile);
            }
        }

        /// <summary>
        /// Loads content from the specified json file.
        /// </summary>
        /// <param name="jsonFile">Json file.</param>

        private void LoadContent (JSONFile jsonFile)
        {
            // Clearing first makes each load a full replacement, so a language absent from the new
            // file stops resolving and falls back to EN.
            m_Content.Clear();

            if (jsonFile != null)
            {
                var values = jsonFile.Values;
                if ( values != null )
                {
                    // enumerate the collection of language codes
                    foreach (var code in values.Keys)
                    {
                        // eash key contains a Dictionary containing the languages title and content

                        if ( values[code] is Hashtable) // we do check otherwise the keys field would be recognized as a language code
                        {
                            // load content data
                            string key = code.ToString();

                            // Entries are stored under the key exactly as written, and the lookup
                            // by language code is case-sensitive. A language whose Content is
                            // missing or malformed is still stored, as an empty string, so it
                            // never triggers the EN fallback.
                            m_Content[key] = ParseContent(values[code] as Hashtable);
                        }
                    }
                }
                else
                {
                    // Key comes from the base configuration and names which file failed.
                    Debudge.LogErrorFormat(DEBUG_TAG, ERROR_LOG,new object[]{ Key });
                }
            }
        }

        /// <summary>
        /// Parses the specified content Hashtable.
        /// </summary>
        /// <returns>The parsed content.</returns>
        /// <param name="contentHash">Content hash.</param>

        private static string ParseContent (Hashtable contentHash)
        {
            // Stays empty when "Content" is absent or is not an array.
            string content = string.Empty;

            // check for content array
            if ( contentHash.ContainsKey(CONTENT_KEY))
            {
                if ( contentHash[CONTENT_KEY] is ArrayList)
                {
                    content = ParseTextLines(contentHash[CONTENT_KEY] as ArrayList);
                }
            }

            return content;
        }

        /// <summary>
        /// Parses the text lines.
        /// </summary>
        /// <returns>The text lines.</returns>
        /// <param name="textLines">Text lines.</param>
        /// 
        private static string ParseTextLines(ArrayList textLines)
        {
            StringBuilder contentBuilder = new StringBuilder();

            // iterate through text lines
            foreach ( var textLine in textLines )
            {
                // Every line gets a trailing newline, and non-string entries become blank lines.
                // For example, ["A", "B"] gives "A\nB\n" and an empty array gives "".
                contentBuilder.AppendFormat("{0}\n",textLine as string ?? string.Empty);
            }

            return contentBuilder.ToString();
        }

        /// <summary>
        /// Gets the localized content.
        /// </summary>
        /// <returns>The localized content.</returns>

        private string GetLocalizedContent ()
        {
            string code = GetLanguageCode();

            // Any code not loaded is replaced by DEFAULT_LANGUAGE_CODE.
            if (!m_Content.ContainsKey(code))
            {
                // Use default language.
                code = DEFAULT_LANGUAGE_CODE;

                Debudge.LogWarning (DEBUG_TAG, "No localized content found for " + code + ". Defaulting to EN.");
            }

            // Reached with EN too when neither the current language nor EN was loaded. The caller
            // then gets an empty string.
            if (m_Content.ContainsKey(code))
            {
                return m_Content[code];
            }
            else
            {
                Debug.LogError("No content found for " + code);
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the language code.
        /// </summary>
        /// <returns>The language code.</returns>

        private static string GetLanguageCode ()
        {
            Landano.Localization.SystemLanguage systemLanguage = LocalizationManager.Instance.CurrentSystemLanguage;

            // DEFAULT_LANGUAGE_CODE is passed as the default for
            // GetLanguageCodeFromSystemLanguage.
            return LocalizationManager.Instance.GetLanguageCodeFromSystemLanguage(systemLanguage, DEFAULT_LANGUAGE_CODE);
        }
    }
}
