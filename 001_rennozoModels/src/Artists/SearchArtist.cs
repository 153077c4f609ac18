/*
 * Data holder for one artist search result: provider id, name, image string, counts, user-artist
 * link, flags and genres.
 */
using rennozo.Models.Entities;

namespace rennozo.Models.Artists;

public class SearchArtist
{
    public string ProviderArtistId { get; set; }
    public string Name { get; set; }
    public string Image { get; set; }
    public int Followers { get; set; }
    public int ReleasesInLastMonth { get; set; }
    public int UpcomingReleases { get; set; }
    public int FestivalCount { get; set; }
    public int UserArtistId { get; set; }
    public bool UserArtist { get; set; }
    public bool DeleteFlag { get; set; }
    /// <summary>
    /// Disabled is nullable, so null is a third state beside true and false.
    /// </summary>
    public bool? Disabled { get; set; }
    public List<Genre> Genres { get; set; } = new List<Genre>();
}
