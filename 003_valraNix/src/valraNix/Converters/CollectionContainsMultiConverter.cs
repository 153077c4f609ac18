/*
 * Picks a colour by checking whether an artist in a multi-binding is present in a list of artists,
 * matching on ProviderArtistId. It returns "#fff" when a match is found and "#000" in every other
 * case, and it only converts one way.
 */
using rennozo.Models.Artists;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace valraNix.Converters;

public class CollectionContainsMultiConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        // values[1] is the artist to look for and values[0] is the list. When either one is null,
        // or when there are fewer than two values, the code falls through to "#000".
        if(values.Skip(1).FirstOrDefault() != null)
        {
            var item = (SearchArtist)values.Skip(1).FirstOrDefault();

            if (values.FirstOrDefault() != null)
            {
                var list = (List<SearchArtist>)values.FirstOrDefault();

                // Artists are matched by ProviderArtistId rather than by reference, so a different
                // SearchArtist object with the same id still counts as a match.
                if (list != null && list.Any(a => a.ProviderArtistId == item.ProviderArtistId))
                {
                    return Color.FromArgb("#fff");
                }
            }
        }

        return Color.FromArgb("#000");
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
