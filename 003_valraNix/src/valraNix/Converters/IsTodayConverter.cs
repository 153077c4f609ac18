using System;
using System.Globalization;

namespace valraNix.Converters;

/// <summary>
/// Reports whether a bound DateTime falls on the current local calendar day.
/// </summary>
public class IsTodayConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var date = (DateTime)value;

        // The date is converted to local time before the day is compared. For example, at UTC+2,
        // 23:30 UTC on one day becomes 01:30 local on the next day, so it is compared with that
        // next day.
        date = date.ToLocalTime();

        if (date.Date == DateTime.Now.Date)
            return true;

        return false;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
