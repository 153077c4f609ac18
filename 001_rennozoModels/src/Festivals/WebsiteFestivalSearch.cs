/*
 * Search input made of a festival name, a country code and a list of SearchArtist entries.
 */
using System.Collections.Generic;
using rennozo.Models.Artists;

namespace rennozo.Models.Festivals
{
    public class WebsiteFestivalSearch
    {
        public string Name { get; set; }
        public string CountryCode { get; set; }
        public List<SearchArtist> ArtistList { get; set; }
    }
}
