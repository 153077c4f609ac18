/*
 * Turns a date into a short localized phrase from UIResources by comparing it with a reference
 * time passed in by the caller, never the system clock. PastDate describes times before the
 * reference, ConvertDate mostly times from today onward, and GetDays the whole-day distance either
 * way. Past a week, the first two fall back to the current culture's month-day pattern.
 */
using rennozo.Models.Resources;

namespace rennozo.Models.Helpers;

public static class DateToStringHelper
{
    /// <summary>
    /// Fixed day-first patterns with 24-hour time, independent of the current culture.
    /// </summary>
    public static readonly string DateStringFormat = "dd/MM/yyyy HH:mm:ss";
    public static readonly string DateOnlyStringFormat = "dd/MM/yyyy";

    public static string PastDate(DateTime date, DateTime localDate)
    {
        // Midnight-to-midnight difference, so it counts calendar days whatever the times: 23:00
        // one day to 13:00 the next is 14 hours, outside the 12-hour window, and numDays 1 gives
        // Yesterday.
        double numDays = (localDate.Date - date.Date).TotalDays;

        var ts = localDate - date;
        if (ts.TotalHours <= 12)
        {
            if (ts.TotalMinutes < 2)
            {
                return UIResources.DateStringJustNow;
            }
            else if (ts.TotalMinutes >= 2 && ts.TotalMinutes < 60)
            {
                return string.Format(UIResources.DateStringXMinsAgo,ts.Minutes);
            }
            else if (ts.Hours == 1)
            {
                return UIResources.DateString1HourAgo;
            }

            // Here the span is 2 to 12 hours, and ts.Hours is only the whole-hour part, so 5h40m
            // shows as 5 hours.
            return string.Format(UIResources.DateStringXHoursAgo, ts.Hours);
        }
        else
        {
            if (date.Date == localDate.Date)
            {
                return UIResources.DateStringToday;
            }
            else if (numDays == 1)
            {
                return UIResources.DateStringYesterday;
            }
            else if (numDays >= 2 && numDays < 7)
            {
                return string.Format(UIResources.DateStringXDaysAgo, numDays);
            }

            return date.ToString("m");
        }
    }

    public static string ConvertDate(DateTime date, DateTime localDate)
    {
        double numDays = (date.Date - localDate.Date).TotalDays;

        if (date.Date == localDate.Date)
        {
            // A time later today gives a negative span that fails every branch below and ends at
            // Today, e.g. 15:00 against a 10:00 reference.
            var ts = localDate - date;

            if (ts.TotalMinutes >= 0 && ts.TotalMinutes < 2)
            {
                return UIResources.DateStringJustNow;
            }
            else if (ts.TotalMinutes >= 2 && ts.TotalMinutes < 60)
            {
                return string.Format(UIResources.DateStringXMinsAgo, ts.Minutes);
            }
            else if (ts.Hours == 1)
            {
                return UIResources.DateString1HourAgo;
            }
            else if (ts.Hours >= 1 && ts.Hours <= 12)
            {
                return string.Format(UIResources.DateStringXHoursAgo, ts.Hours);
            }

            return UIResources.DateStringToday;
        }
        else if (numDays == 1)
        {
            return UIResources.DateStringTomorrow;
        }
        else if (numDays >= 2 && numDays < 7)
        {
            return string.Format(UIResources.DateStringInXDays,numDays);
        }

        return date.ToString("m");
    }

    public static string GetDays(DateTime firstDate, DateTime secondDate, bool toLower)
    {
        // The five branches cover every integer, so day is always set. Past distances are negated
        // so the count stays positive, e.g. -3 gives the three-days-ago phrase.
        int daysBetween = (firstDate.Date - secondDate.Date).Days;

        string day = string.Empty;

        if (daysBetween > 1)
        {
            day = string.Format(UIResources.DateStringInXDays,daysBetween);
        }
        else if (daysBetween == 1)
        {
            day = UIResources.DateStringTomorrow;
        }
        else if (daysBetween == 0)
        {
            day = UIResources.DateStringToday;
        }
        else if (daysBetween == -1)
        {
            day = UIResources.DateStringYesterday;
        }
        else if (daysBetween < -1)
        {
            day = string.Format(UIResources.DateStringXDaysAgo, -daysBetween);
        }

        if (toLower)
        {
            return day.ToLower();
        }

        return day;
    }
}
