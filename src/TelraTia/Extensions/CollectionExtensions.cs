/*
 * Helpers for loosely typed collections such as parsed JSON. TryGetValue is the core: it converts
 * a stored object to the requested type. GetValue wraps it with a fallback value, and the receipt
 * extensions forward to GetValue.
 */
namespace TelraTia.Extensions
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;

    public static class CollectionExtensions
    {
        /// <summary>
        /// Sets value when the key is present and its value is, or converts to, a T (JSON numbers
        /// are doubles, so 3.0 gives the int 3). Returns false and leaves value as it was otherwise.
        /// </summary>
        public static bool TryGetValue<T>(this IDictionary self, string key, ref T value)
        {
            // A null dictionary is handled here, so the extension can be called on a null
            // reference.
            if (self == null || key == null || !self.Contains(key))
            {
                return false;
            }

            object entry = self[key];

            if (entry is T)
            {
                value = (T)entry;
                return true;
            }

            // A null entry succeeds only for reference and Nullable types. For T int, default(T)
            // is 0, so this returns false and value is left unchanged.
            if (entry == null)
            {
                if (default(T) != null)
                {
                    return false;
                }

                value = default(T);
                return true;
            }

            try
            {
                // Nullable is unwrapped, so an int? target converts through int.
                Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                // Enums are parsed from the entry's text, ignoring case: "red" or "2" both work.
                // Invariant culture makes "1.5" parse the same way under any locale.
                value = (T)(type.IsEnum ? Enum.Parse(type, entry.ToString(), true) : Convert.ChangeType(entry, type, CultureInfo.InvariantCulture));
                return true;
            }
            catch (Exception)
            {
                // A failed conversion, such as "abc" to int, ends up here.
                return false;
            }
        }

        /// <summary>
        /// Gives defaultValue when the key is missing, the dictionary is null, or the value can't
        /// be converted.
        /// </summary>
        public static T GetValue<T>(this IDictionary self, string key, T defaultValue = default(T))
        {
            T value = defaultValue;
            self.TryGetValue(key, ref value);
            return value;
        }

        public static List<T> ToList<T>(this ArrayList self)
        {
            List<T> list = new List<T>(self.Count);

            foreach (object item in self)
            {
                // This is a plain cast with no conversion: a boxed double item with T int throws.
                list.Add((T)item);
            }

            return list;
        }

        public static Dictionary<TKey, TValue> ToDictionary<TKey, TValue>(this Hashtable self, Func<object, TValue> convertValue)
        {
            Dictionary<TKey, TValue> dictionary = new Dictionary<TKey, TValue>(self.Count);

            foreach (DictionaryEntry entry in self)
            {
                dictionary[(TKey)entry.Key] = convertValue(entry.Value);
            }

            return dictionary;
        }

        public static void ForEach<T>(this T[] self, Action<T> action)
        {
            Array.ForEach(self, action);
        }
    }
}
