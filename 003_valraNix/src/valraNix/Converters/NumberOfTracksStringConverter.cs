/*
 * One-way binding converter that formats a track count with localized UIResources strings, using
 * the singular form only for one track.
 */
using System;
using System.Globalization;
using rennozo.Models.Resources;

namespace valraNix.Converters;

public class NumberOfTracksStringConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        try
        {
            var numberOfTracks = (int)value;

            // Only exactly one track uses the singular resource; zero, negative and larger counts
            // use the plural one.
            if(numberOfTracks == 1)
            {
                return string.Format(UIResources.Release1Track, 1);
            }

            return string.Format(UIResources.ReleaseXTracks, numberOfTracks);
        }
        catch (Exception)
        {
            // Any failure, such as a null or non-int value making the cast throw, is shown as zero
            // tracks.
            return string.Format(UIResources.ReleaseXTracks, 0);
        }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
