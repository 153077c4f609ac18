/*
 * One-way binding converter that maps a DateTime to a style class name for today, the last twelve
 * hours, or anything else.
 */
using System;
using System.Globalization;

namespace valraNix.Converters;

public class LabelDateToStyleConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Without this, a null value would make the cast below throw.
        if (value == null)
        {
            return "";
        }

        var date = (DateTime)value;

        date = date.ToLocalTime();

        if (date.Date == DateTime.Now.Date)
            return "date-today";
        // Reached only for other days. At 08:00, 21:00 yesterday is 11 hours back and counts as
        // recent. Future dates give negative hours.
        if ((DateTime.Now - date).TotalHours is >= 0 and <= 12)
            return "date-recent";

        return "date-normal";
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
