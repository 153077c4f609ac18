/*
 * Builds display text for events. Region codes become RegionInfo's localized display name, falling
 * back to the raw text when .NET rejects the code. Start and end dates become one date for a
 * single day or a "start - end" range. StartDateFormatted followed by EndDateFormatted gives
 * exactly what DateFormatted returns.
 */
using System.Globalization;

namespace rennozo.Models.Helpers;

public static class FestivalHelper
{
    public static string CountryName(string country)
    {
        try
        {
            var region = new RegionInfo(country);

            return region.DisplayName;
        }
        catch (CultureNotFoundException)
        {
            return country;
        }
        catch (ArgumentException)
        {
            return country;
        }
    }

    public static string CityAndCountryName(string city, string country)
    {
        try
        {
            var region = new RegionInfo(country);

            return city + ", " + region.DisplayName;
        }
        catch (CultureNotFoundException)
        {
            return city + ", " + country;
        }
        catch (ArgumentException)
        {
            return city + ", " + country;
        }
    }

    public static string StartDateFormatted(DateTime start, DateTime end)
    {
        if (start.Date == end.Date)
        {
            return start.ToString("dd MMM yyyy");
        }

        // The start shows its year only when it differs from the end's year: "dd MMM yyyy - "
        // across a new year and "dd MMM - " within one.
        if (start.Date.Year != end.Date.Year)
        {
            return start.ToString("dd MMM yyyy") + " - ";
        }
        else
        {
            return start.ToString("dd MMM") + " - ";
        }
    }

    public static string EndDateFormatted(DateTime start, DateTime end)
    {
        if (start.Date != end.Date)
        {
            return end.ToString("dd MMM yyyy");
        }

        return "";
    }

    public static string DateFormatted(DateTime start, DateTime end)
    {
        if (start.Date != end.Date)
        {
            return StartDateFormatted(start, end) + end.ToString("dd MMM yyyy");
        }

        return start.ToString("dd MMM yyyy");
    }

}
