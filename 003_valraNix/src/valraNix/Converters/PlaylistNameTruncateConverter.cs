using System;
using System.Globalization;
using System.Linq;

namespace valraNix.Converters;

/// <summary>
/// Shortens playlist names for display, turning null into an empty string and cutting long names
/// down.
/// </summary>
public class PlaylistNameTruncateConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value == null)
        {
            return "";
        }

        var valueString = (string)value;

        // Names longer than 25 characters keep their first 25 characters plus "...". A name of
        // exactly 25 characters is returned unchanged, and a 40-character name becomes 28
        // characters.
        if (valueString.Length > 25)
            return string.Concat(valueString.AsSpan(0, 25), "...");

        return valueString;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
