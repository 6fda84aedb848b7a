using System;

/// <summary>
/// Enum extensions
/// </summary>
internal static class StringEnumExtensions
{
    /// <summary>
    /// Parses enum or returns fallback value
    /// </summary>
    /// <typeparam name="T0">Enum to be parsed</typeparam>
    /// <param name="value">Incomming value to be parsed</param>
    /// <param name="fallbackValue">Returned fallback value if parsing fails</param>
    /// <returns>Parsed enum</returns>
    public static T0 ParseOrDefault<T0>(this string value, T0 fallbackValue)
    {
        try
        {
            // Case-insensitive. Null, empty or unknown text, or a T0 that is not an enum, yields
            // fallbackValue.
            return (T0)Enum.Parse(typeof(T0), value, true);
        }
        catch (Exception)
        {
            return fallbackValue;
        }
    }
}
