using System.Collections.Generic;
using System.Globalization;

namespace System.Security
{
    /// <summary>
    /// Reads the attributes and child elements of the flow definition's XML elements.
    /// </summary>
    public static class SecurityElementExtensions
    {
        /// <summary>
        /// The direct children with that tag, in document order.
        /// </summary>
        public static IEnumerable<SecurityElement> GetElementsByTagName(this SecurityElement element, string tag)
        {
            List<SecurityElement> elements = new List<SecurityElement>();
            if (element.Children != null)
            {
                foreach (SecurityElement child in element.Children)
                {
                    if (child.Tag == tag)
                    {
                        elements.Add(child);
                    }
                }
            }
            return elements;
        }

        /// <summary>
        /// The "value" attribute of a parameter element, else its text, as a string.
        /// </summary>
        public static object ParameterValue(this SecurityElement element)
        {
            return element.Attribute("value") ?? element.Text;
        }

        public static string TryParseAttribute(this SecurityElement element, string name, string defaultValue)
        {
            return element.Attribute(name) ?? defaultValue;
        }

        /// <summary>
        /// The parsed attribute; the default when it is missing or does not parse.
        /// </summary>
        public static T TryParseAttribute<T>(this SecurityElement element, string name, Func<string, T> parse, T defaultValue)
        {
            string value = element.Attribute(name);
            if (value == null)
            {
                return defaultValue;
            }
            try
            {
                return parse(value);
            }
            catch (FormatException)
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// As TryParseAttribute, with the number read in the invariant culture ("0.5" everywhere).
        /// </summary>
        public static T TryParseNumberAttribute<T>(this SecurityElement element, string name, Func<string, NumberStyles, IFormatProvider, T> parse, T defaultValue)
        {
            return element.TryParseAttribute(name, value => parse(value, NumberStyles.Float, CultureInfo.InvariantCulture), defaultValue);
        }
    }
}
