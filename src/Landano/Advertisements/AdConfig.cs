/*
 * Holds one ad placement's settings in a struct and moves them between three forms: a hashtable
 * keyed by the Keys names, an ordered list of name/value pairs, and a small JSON-ready list.
 * FromHashtable starts from Empty's defaults and overwrites only the fields whose keys the table
 * holds, so a table made by ToHashtable reads back into an entry with the same fifteen fields.
 * CheckRequiredKeys compares the entry's RequiredKeys with values saved through SaveManager to
 * decide whether the entry's conditions hold.
 */
namespace Landano.Advertisements
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class AdConfig
    {
        /// <summary>
        /// Names shared by ToHashtable, ToList and FromHashtable; changing one changes the stored
        /// format, and tables written under the old name are then read back with the default for
        /// that field.
        /// </summary>
        protected class Keys
        {
            public const string ENABLED = "Enabled";
            public const string ID = "Id";
            public const string ORIENTATION = "Orientation";
            public const string TYPE = "Type";
            public const string LOCATION_PREFIX = "LocationPrefix";
            public const string LOCATION = "Location";
            public const string PRIORITY = "Priority";
            public const string USE_AGE_GATE = "UseAgeGate";
            public const string IS_WHITE_LISTED = "IsWhiteListed";
            public const string PAID_FREQUENCY = "PaidFrequency";
            public const string UNPAID_FREQUENCY = "UnpaidFrequency";
            public const string SECONDS_BETWEEN_INTERSTITIALS = "SecondsBetweenInterstitials";
            public const string SHOW_CLOSE_BUTTON = "ShowCloseButton";
            public const string CLOSE_AUTOMATICALLY = "CloseAutomatically";
            public const string REQUIRED_KEYS = "RequiredKeys";
        }
        /// <summary>
        /// Settings of one ad placement; as a struct it is copied on assignment, so changing a copy
        /// leaves the original as it was.
        /// </summary>
        public struct AdEntry
        {
            /// <summary>
            /// Defaults for every field that a hashtable leaves out: disabled, Location "Default",
            /// the Interstitial type, zero frequencies and no required keys.
            /// </summary>
            public static readonly AdConfig.AdEntry Empty = new AdConfig.AdEntry
            {
                LocationPrefix = string.Empty,
                Location = "Default",
                Id = string.Empty,
                Type = AdConfig.AdType.Interstitial.ToString(),
                Orientation = 0,
                Priority = 0,
                Enabled = false,
                UseAgeGate = true,
                ShowCloseButton = true,
                CloseAutomatically = true,
                IsWhiteListed = false,
                PaidFrequency = 0,
                UnpaidFrequency = 0,
                SecondsBetweenInterstitials = 0,
                RequiredKeys = new Hashtable()
            };

            public string LocationPrefix;
            public string Location;
            public string Id;
            /// <summary>
            /// Kept as a string, such as AdType.Interstitial.ToString(); FromHashtable stores
            /// whatever string the table gives without checking it against AdType.
            /// </summary>
            public string Type;
            public int Orientation;
            public int Priority;
            public bool UseAgeGate;
            public bool ShowCloseButton;
            public bool CloseAutomatically;
            public bool IsWhiteListed;
            public int PaidFrequency;
            public int UnpaidFrequency;
            public int SecondsBetweenInterstitials;
            public bool Enabled;
            public Hashtable RequiredKeys;
            /// <summary>
            /// Returns a one-element ArrayList that holds a dictionary of six fields: Enabled, Id,
            /// Location, the two frequencies and UseAgeGate. The dictionary names are literals that
            /// match the Keys names for those fields.
            /// </summary>
            public object JsonData()
            {
                var wrapper = new ArrayList();
                var container = new Dictionary<string, object>
                {
                    { "Enabled", this.Enabled }, 
                    { "Id", this.Id }, 
                    { "Location", this.Location }, 
                    { "PaidFrequency", this.PaidFrequency },
                    { "UnpaidFrequency", this.UnpaidFrequency },
                    { "UseAgeGate", this.UseAgeGate }
                };

                wrapper.Add(container);
                return wrapper;
            }

            /// <summary>
            /// Writes all fifteen fields under their Keys names, in the shape FromHashtable reads.
            /// </summary>
            public Hashtable ToHashtable()
            {
                var table = new Hashtable();
                table[AdConfig.Keys.ENABLED] = this.Enabled;
                table[AdConfig.Keys.ID] = this.Id;
                table[AdConfig.Keys.ORIENTATION] = this.Orientation;
                table[AdConfig.Keys.TYPE] = this.Type;
                table[AdConfig.Keys.LOCATION_PREFIX] = this.LocationPrefix;
                table[AdConfig.Keys.LOCATION] = this.Location;
                table[AdConfig.Keys.PRIORITY] = this.Priority;
                table[AdConfig.Keys.USE_AGE_GATE] = this.UseAgeGate;
                table[AdConfig.Keys.IS_WHITE_LISTED] = this.IsWhiteListed;
                table[AdConfig.Keys.PAID_FREQUENCY] = this.PaidFrequency;
                table[AdConfig.Keys.UNPAID_FREQUENCY] = this.UnpaidFrequency;
                table[AdConfig.Keys.SECONDS_BETWEEN_INTERSTITIALS] = this.SecondsBetweenInterstitials;
                table[AdConfig.Keys.SHOW_CLOSE_BUTTON] = this.ShowCloseButton;
                table[AdConfig.Keys.CLOSE_AUTOMATICALLY] = this.CloseAutomatically;
                table[AdConfig.Keys.REQUIRED_KEYS] = this.RequiredKeys;
                return table;
            }

            /// <summary>
            /// The same fifteen fields as ToHashtable, but as pairs in a fixed order.
            /// </summary>
            public List<KeyValuePair<string, object>> ToList()
            {
                var list = new List<KeyValuePair<string, object>>();

                list.Add(new KeyValuePair<string, object>(AdConfig.Keys.ENABLED, this.Enabled));
                list.Add(new KeyValuePair<string, object>(AdConfig.Keys.LOCATION_PREFIX, this.LocationPrefix));
                list.Add(new KeyValuePair<string, object>(AdConfig.Keys.LOCATION, this.Location));
                list.Add(new KeyValuePair<string, object>(AdConfig.Keys.ID, this.Id));
                list.Add(new KeyValuePair<string, object>(AdConfig.Keys.ORIENTATION, this.Orientation));
                list.Add(new KeyValuePair<string, object>(AdConfig.Keys.TYPE, this.Type));
                list.Add(new KeyValuePair<string, object>(AdConfig.Keys.USE_AGE_GATE, this.UseAgeGate));
                list.Add(new KeyValuePair<string, object>(AdConfig.Keys.IS_WHITE_LISTED, this.IsWhiteListed));
                list.Add(new KeyValuePair<string, object>(AdConfig.Keys.UNPAID_FREQUENCY, this.UnpaidFrequency));
                list.Add(new KeyValuePair<string, object>(AdConfig.Keys.PAID_FREQUENCY, this.PaidFrequency));
                list.Add(new KeyValuePair<string, object>(AdConfig.Keys.SECONDS_BETWEEN_INTERSTITIALS, this.SecondsBetweenInterstitials));
                list.Add(new KeyValuePair<string, object>(AdConfig.Keys.SHOW_CLOSE_BUTTON, this.ShowCloseButton));
                list.Add(new KeyValuePair<string, object>(AdConfig.Keys.CLOSE_AUTOMATICALLY, this.CloseAutomatically));
                list.Add(new KeyValuePair<string, object>(AdConfig.Keys.PRIORITY, this.Priority));
                list.Add(new KeyValuePair<string, object>(AdConfig.Keys.REQUIRED_KEYS, this.RequiredKeys));

                return list;
            }

            /// <summary>
            /// Because the entry starts as a copy of Empty, a null or empty table gives the Empty
            /// defaults.
            /// </summary>
            public static AdConfig.AdEntry FromHashtable(Hashtable table)
            {
                var adEntry = Empty;

                if (table != null)
                {
                    // Bool fields are unboxed with a cast, so a stored value that is not a bool
                    // throws InvalidCastException. The ID, type and location fields use as string,
                    // so a value of another type becomes null.
                    if (table.Contains(AdConfig.Keys.ENABLED)) adEntry.Enabled = (bool) table[AdConfig.Keys.ENABLED];
                    if (table.Contains(AdConfig.Keys.ID)) adEntry.Id = table[AdConfig.Keys.ID] as string;
                    // Convert.ToInt32 accepts a number of any numeric type or a numeric string.
                    // For example, a double 1.0 or the string "1" both give 1.
                    if (table.Contains(AdConfig.Keys.ORIENTATION))
                        adEntry.Orientation = Convert.ToInt32(table[AdConfig.Keys.ORIENTATION]);
                    if (table.Contains(AdConfig.Keys.TYPE)) adEntry.Type = table[AdConfig.Keys.TYPE] as string;
                    if (table.Contains(AdConfig.Keys.LOCATION_PREFIX))
                        adEntry.LocationPrefix = table[AdConfig.Keys.LOCATION_PREFIX] as string;
                    if (table.Contains(AdConfig.Keys.LOCATION)) adEntry.Location = table[AdConfig.Keys.LOCATION] as string;
                    // A priority whose text is empty keeps the default of 0, so a blank cell in
                    // the source does not reach Convert.ToInt32.
                    if (table.Contains(AdConfig.Keys.PRIORITY) &&
                        !string.IsNullOrEmpty(table[AdConfig.Keys.PRIORITY].ToString()))
                        adEntry.Priority = Convert.ToInt32(table[AdConfig.Keys.PRIORITY]);
                    if (table.Contains(AdConfig.Keys.USE_AGE_GATE))
                        adEntry.UseAgeGate = (bool) table[AdConfig.Keys.USE_AGE_GATE];
                    if (table.Contains(AdConfig.Keys.SECONDS_BETWEEN_INTERSTITIALS))
                        adEntry.SecondsBetweenInterstitials =
                            Convert.ToInt32(table[AdConfig.Keys.SECONDS_BETWEEN_INTERSTITIALS]);
                    if (table.Contains(AdConfig.Keys.IS_WHITE_LISTED))
                        adEntry.IsWhiteListed = (bool) table[AdConfig.Keys.IS_WHITE_LISTED];
                    if (table.Contains(AdConfig.Keys.PAID_FREQUENCY))
                        adEntry.PaidFrequency = Convert.ToInt32(table[AdConfig.Keys.PAID_FREQUENCY]);
                    if (table.Contains(AdConfig.Keys.UNPAID_FREQUENCY))
                        adEntry.UnpaidFrequency = Convert.ToInt32(table[AdConfig.Keys.UNPAID_FREQUENCY]);
                    if (table.Contains(AdConfig.Keys.SHOW_CLOSE_BUTTON))
                        adEntry.ShowCloseButton = (bool) table[AdConfig.Keys.SHOW_CLOSE_BUTTON];
                    if (table.Contains(AdConfig.Keys.CLOSE_AUTOMATICALLY))
                        adEntry.CloseAutomatically = (bool) table[AdConfig.Keys.CLOSE_AUTOMATICALLY];
                    if (table.Contains(Keys.REQUIRED_KEYS)) adEntry.RequiredKeys = table[Keys.REQUIRED_KEYS] as Hashtable;
                }

                return adEntry;
            }

            /// <summary>
            /// True when RequiredKeys is null or empty. Otherwise each key must be saved and its
            /// saved value must equal the wanted value; the first key that fails stops the loop and
            /// gives false.
            /// </summary>
            public bool CheckRequiredKeys()
            {
                var trueValue = true;
                var status = true;

                if (this.RequiredKeys != null && this.RequiredKeys.Values.Count > 0)
                {
                    foreach (DictionaryEntry entry in this.RequiredKeys)
                    {
                        // A key that is not a string, or that has nothing saved, fails at once.
                        var key = entry.Key as string;

                        if (key == null || !SaveManager.Instance.ContainsKey(key))
                        {
                            status = false;
                            break;
                        }

                        var stringValue = entry.Value as string;

                        // The value is tried as a non-empty string, then as a bool, then as an
                        // int, then as a float; the first kind that matches moves on to the next
                        // key.
                        if (!string.IsNullOrEmpty(stringValue))
                        {
                            // The fallback is an empty string, and the wanted string is not empty,
                            // so a missing string can never match.
                            if (SaveManager.Instance.Load(key, string.Empty) == stringValue)
                            {
                                // status is still true here, so this leaves it true and moves on
                                // to the next key.
                                status = status && trueValue;
                                continue;
                            }
                        }

                        var boolValue = entry.Value as bool?;

                        if (boolValue != null)
                        {
                            // The fallback is the opposite of the wanted bool, so only a saved
                            // value equal to the wanted one matches. For example, wanted true
                            // loads with fallback false.
                            if (SaveManager.Instance.Load(key, !boolValue.Value) == boolValue.Value)
                            {
                                status = status && trueValue;
                                continue;
                            }
                        }

                        var intValue = 0;

                        // Parses the value's text, so both an int and a string such as "3" reach
                        // this test. A string "3" that did not match as a saved string is then
                        // compared with the saved int.
                        if (int.TryParse(entry.Value.ToString(), out intValue))
                        {
                            // int.MinValue is the fallback when no int is saved under the key.
                            if (SaveManager.Instance.Load(key, int.MinValue) == intValue)
                            {
                                status = status && trueValue;
                                continue;
                            }
                        }

                        var floatValue = 0f;

                        // Reached when the value did not match as an int, for example "0.5", or an
                        // int that did not equal the saved int.
                        if (float.TryParse(entry.Value.ToString(), out floatValue))
                        {
                            if (SaveManager.Instance.Load(key, float.MinValue) == floatValue)
                            {
                                status = status && trueValue;
                                continue;
                            }
                        }

                        // No kind of value matched, so this key fails and so does the whole check.
                        status = false;
                        break;
                    }
                }

                return status;
            }
        }
        /// <summary>
        /// Kinds of ad; AdEntry stores one of these as a string through ToString.
        /// </summary>
        public enum AdType
        {
            None,
            Interstitial,
            Video,
            Banner,
            Reward
        }
    }
}
