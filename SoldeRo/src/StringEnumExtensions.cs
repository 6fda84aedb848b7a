using System;

/// <summary>
/// Enum extensions
/// </summary>
internal static class StringEnumExtensions
{
    /// <summary>
    /// Parses enum or returns fallback value
    /// </summary>
    /// <typeparam name="TEnum">Enum to be parsed</typeparam>
    /// <param name="value">Incomming value to be parsed</param>
    /// <param name="fallbackValue">Returned fallback value if parsing fails</param>
    /// <returns>Parsed enum</returns>
    public static TEnum ParseOrDefault<TEnum>(this string value, TEnum fallbackValue)
    {
        try
        {
            // Case-insensitive. Null, empty or unknown text, or a TEnum that is not an enum, yields
            // fallbackValue.
            return (TEnum)Enum.Parse(typeof(TEnum), value, true);
        }
        catch (Exception)
        {
            return fallbackValue;
        }
    }
}
