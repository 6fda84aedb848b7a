/*
 * Turns date strings and relative offsets into UTC DateTime values. Anything within one second of
 * DateTime.MaxValue, and any empty input, becomes the Utc-kind MaxDate.
 */
using System;
using System.Globalization;

internal static class DateUtils
{
    internal static readonly DateTime MaxDate =
        DateTime.SpecifyKind(DateTime.MaxValue, DateTimeKind.Utc);

    private static readonly TimeSpan _oneSecond = TimeSpan.FromSeconds(1);

    public static bool IsMaxValue(DateTime dateTime)
    {
        // The comparison ignores Kind, so a local or a UTC value in the last second before
        // MaxValue both count.
        return dateTime >= DateTime.MaxValue - _oneSecond;
    }

    public static DateTime NormalizeDate(DateTime dateTime)
    {
        if (IsMaxValue(dateTime))
        {
            return MaxDate;
        }

        return dateTime;
    }

    public static DateTime ClampToNow(DateTime dateTime)
    {
        var nowDateTime = DateTime.UtcNow;

        // A future date passes through unchanged. A past date, the present moment or the MaxDate
        // sentinel all become the current UTC time; for example, yesterday yields now.
        if (!IsMaxValue(dateTime) && dateTime > nowDateTime)
        {
            return dateTime;
        }

        return nowDateTime;
    }

    public static DateTime ParseDate(string dateTimeString)
    {
        if (string.IsNullOrEmpty(dateTimeString)
            || dateTimeString == "0001-01-01 00:00:00")
        {
            return MaxDate;
        }

        // Text without an offset is read as local time and converted to UTC, and the kind is then
        // forced to Utc.
        if (DateTime.TryParse(dateTimeString, CultureInfo.InvariantCulture,
            DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeLocal, out DateTime dateTime))
        {
            return NormalizeDate(DateTime.SpecifyKind(dateTime, DateTimeKind.Utc));
        }

        return NormalizeDate(DateTime.Parse(dateTimeString).ToUniversalTime());
    }

    public static string UtcNowString()
    {
        return DateTime.UtcNow.ToString("u");
    }

    public static DateTime ParseRelativeDate(string str)
    {
        if (str != null)
        {
            str = str.Trim();
        }

        if (string.IsNullOrEmpty(str))
        {
            return MaxDate;
        }

        var date = DateTime.UtcNow.Date;

        // Offsets start from today's UTC midnight. Replace strips the suffix and int.Parse reads
        // the rest, so a negative count moves backwards and a non-numeric count throws. Text
        // without a known suffix yields today.
        if (str.EndsWith(Strings.Days))
        {
            return date.AddDays(int.Parse(str.Replace(Strings.Days, "")));
        }
        else if (str.EndsWith(Strings.Months))
        {
            return date.AddMonths(int.Parse(str.Replace(Strings.Months, "")));
        }
        else if (str.EndsWith(Strings.Years))
        {
            return date.AddYears(int.Parse(str.Replace(Strings.Years, "")));
        }

        return date;
    }
}
