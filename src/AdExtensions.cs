/*
 * Small extension helpers: truncate a double toward zero, convert an object to a target type
 * (enums parsed by name, ignoring case), and read an ad entry's Type string as an AdType enum.
 */
using System;
using Landano.Advertisements;

public static class AdExtensions
{
    public static double TruncateDouble(this double value)
    {
        return System.Math.Truncate(value);
    }

    public static T ConvertTo<T>(this object value)
    {
        try
        {
            return typeof(T).IsEnum ? (T)Enum.Parse(typeof(T), value.ToString(), true) : (T)Convert.ChangeType(value, typeof(T));
        }
        catch (Exception ex)
        {
            // Both parse and cast failures are rethrown wrapped, with the original kept as the
            // inner exception.
            throw new Exception("Convert exception", ex);
        }
    }

    public static AdConfig.AdType AdType(this AdConfig.AdEntry adEntry)
    {
        AdConfig.AdType adType;
        // An unparsable or null Type string gives AdType.None.
        return Enum.TryParse(adEntry.Type, out adType) ? adType : AdConfig.AdType.None;
    }
}
