/*
 * Turns one location's entry of the More Apps configuration, given as a decoded Hashtable, into a
 * read-only LocationEntry. The Keys constants are the exact names read from that table.
 * LocationEntry.Empty is the value a button holds before it is given a location.
 */
using System.Collections;
using System.Collections.Generic;

using TelraTia.Extensions;

namespace TelraTia.MoreApps
{
    public static class MoreAppsConfig
    {
        private static class Keys
        {
            public const string APPS = "Apps";
            public const string ENABLED_FOR_FREE_USER = "EnabledForFreeUser";
            public const string ENABLED_FOR_PAID_USER = "EnabledForPaidUser";
            public const string MASK = "Mask";
            public const string OUTLINE = "Outline";
            public const string TAPPED_TIMEOUT = "TappedTimeout";
        }

        /// <summary>
        /// One button location of the "Locations" table: the app image keys it cycles through,
        /// its mask and outline image keys, for which users it shows, and how many seconds after
        /// More Apps closes it comes back.
        /// </summary>
        public class LocationEntry
        {
            /// <summary>
            /// This is one shared instance. Its fields are only written by FromHashtable, which
            /// always works on a new entry, so Empty keeps its initial values.
            /// </summary>
            public static readonly LocationEntry Empty = new LocationEntry();

            private List<string> m_Apps = new List<string>();
            private bool m_EnabledForFreeUser = false;
            private bool m_EnabledForPaidUser = false;
            private string m_Mask = string.Empty;
            private string m_Outline = string.Empty;
            private float m_TappedTimeout = 0f;

            public List<string> Apps { get { return m_Apps; } }
            public bool EnabledForFreeUser { get { return m_EnabledForFreeUser; } }
            public bool EnabledForPaidUser { get { return m_EnabledForPaidUser; } }
            public string Mask { get { return m_Mask; } }
            public string Outline { get { return m_Outline; } }
            public float TappedTimeout { get { return m_TappedTimeout; } }

            /// <summary>
            /// Missing keys keep the Empty values.
            /// </summary>
            public static LocationEntry FromHashtable(Hashtable table)
            {
                LocationEntry entry = new LocationEntry();
                ArrayList apps = table.GetValue<ArrayList>(Keys.APPS, null);
                if (apps != null)
                {
                    // The list is replaced only when an ArrayList came back. Otherwise the new
                    // entry keeps its own empty list.
                    entry.m_Apps = apps.ToList<string>();
                }
                // Each read passes the field's initial value as the fallback, so the defaults live
                // only in the field initializers above.
                entry.m_EnabledForFreeUser = table.GetValue(Keys.ENABLED_FOR_FREE_USER, entry.m_EnabledForFreeUser);
                entry.m_EnabledForPaidUser = table.GetValue(Keys.ENABLED_FOR_PAID_USER, entry.m_EnabledForPaidUser);
                entry.m_Mask = table.GetValue(Keys.MASK, entry.m_Mask);
                entry.m_Outline = table.GetValue(Keys.OUTLINE, entry.m_Outline);
                entry.m_TappedTimeout = table.GetValue(Keys.TAPPED_TIMEOUT, entry.m_TappedTimeout);
                return entry;
            }
        }
    }
}
