using System;
using System.Globalization;
using rennozo.Models.Helpers;

namespace valraNix.Converters;

public class FutureDateToStringConverter : IValueConverter
{
    /// <summary>
    /// Converts a bound DateTime to local time and then formats it against the current local time
    /// using DateToStringHelper.ConvertDate.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var date = (DateTime)value;

        // ToLocalTime treats a value whose Kind is Unspecified as UTC and leaves a Local value
        // unchanged. This puts both arguments of ConvertDate in local time.
        date = date.ToLocalTime();

        return DateToStringHelper.ConvertDate(date, DateTime.Now);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
