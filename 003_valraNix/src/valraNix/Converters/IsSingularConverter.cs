using System;
using System.Globalization;

namespace valraNix.Converters;

/// <summary>
/// Turns a bound count into a flag that is true only when the count is exactly one.
/// </summary>
public class IsSingularConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // The value must be a boxed int. A count of 1 gives true, while 0, 2 or a negative count
        // gives false.
        var count = (int)value;

        if(count == 1)
        {
            return true;
        }

        return false;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
