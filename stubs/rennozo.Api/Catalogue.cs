// Stand-in for the rennozo API server, which is not in this repository: the music catalogue it reads from catalogue.json at start.
using Newtonsoft.Json;
using rennozo.Models.Artists;
using rennozo.Models.Entities;
using rennozo.Models.Festivals;
using rennozo.Models.Releases;

namespace rennozo.Api;

/// <summary>Artists, releases, upcoming releases, genres, countries and festivals. The file holds dates as day offsets from today.</summary>
public class Catalogue
{
    public List<Genre> Genres { get; set; } = new();
    public List<CatalogueArtist> Artists { get; set; } = new();
    public List<CatalogueRelease> Releases { get; set; } = new();
    public List<CatalogueUpcoming> Upcoming { get; set; } = new();
    public List<CatalogueCountry> Countries { get; set; } = new();
    public List<CatalogueFestival> Festivals { get; set; } = new();

    public static Catalogue Load(string path)
    {
        var catalogue = JsonConvert.DeserializeObject<Catalogue>(File.ReadAllText(path));
        var today = DateTime.UtcNow.Date;
        foreach (var release in catalogue.Releases)
        {
            for (var i = 0; i < release.Tracks.Count; i++)
            {
                release.Tracks[i].TrackNumber = i + 1;
            }
            release.Release = new Release
            {
                ReleaseId = release.ReleaseId,
                ProviderReleaseId = release.ProviderReleaseId,
                ReleaseType = release.ReleaseType,
                ProviderArtistId = release.Artists[0],
                Provider = 1,
                Artist = string.Join(", ", release.Artists.Select(s => catalogue.Artist(s).Name)),
                Title = release.Title,
                NumberOfTracks = release.Tracks.Count,
                Artwork = "https://images.rennozo.example/releases/" + release.ProviderReleaseId + ".jpg",
                Label = release.Label,
                DateReleased = today.AddDays(release.Days),
                DateAdded = today.AddDays(release.Days)
            };
        }
        foreach (var upcoming in catalogue.Upcoming)
        {
            upcoming.Group = new UpcomingReleaseGroup
            {
                UpcomingReleaseGroupId = upcoming.UpcomingReleaseGroupId,
                MusicBrainzId = upcoming.MusicBrainzId,
                ReleaseType = upcoming.ReleaseType,
                Title = upcoming.Title,
                FirstReleaseDate = today.AddDays(upcoming.Days),
                NumberOfTracks = upcoming.NumberOfTracks,
                DateAdded = today.AddDays(upcoming.AddedDays),
                Artist = catalogue.Artist(upcoming.Artist).ToArtist(),
                UpcomingReleases = new List<UpcomingRelease>()
            };
        }
        foreach (var festival in catalogue.Festivals)
        {
            festival.Festival = new Festival
            {
                FestivalId = festival.FestivalId,
                Name = festival.Name,
                Slug = festival.Slug,
                Start = today.AddDays(festival.Days),
                End = today.AddDays(festival.Days + festival.Length - 1),
                Status = "confirmed",
                City = festival.City,
                Country = festival.Country,
                LocationName = festival.City,
                DateAdded = today
            };
        }
        return catalogue;
    }

    public CatalogueArtist Artist(string providerArtistId) => Artists.FirstOrDefault(f => f.SpotifyId == providerArtistId);

    public CatalogueRelease Release(int releaseId) => Releases.FirstOrDefault(f => f.ReleaseId == releaseId);

    /// <summary>Upcoming festivals, soonest first.</summary>
    public IEnumerable<CatalogueFestival> UpcomingFestivals() => Festivals.Where(w => w.Festival.End >= DateTime.UtcNow.Date).OrderBy(o => o.Festival.Start);

    /// <summary>A release with its artists (the user's own when given) and its tracks.</summary>
    public FullRelease FullRelease(CatalogueRelease release, MusicState music) => new FullRelease
    {
        Release = release.Release,
        Artists = release.Artists.Select(s => music?.Artist(s) ?? Artist(s).ToUserArtist(0, null)).ToList(),
        Tracks = release.Tracks
    };
}

public class CatalogueArtist
{
    public int ArtistId { get; set; }
    public string SpotifyId { get; set; }
    public string Name { get; set; }
    public string Image { get; set; }
    public string Label { get; set; }
    public string Country { get; set; }
    public int Followers { get; set; }
    public List<int> Genres { get; set; } = new();

    public Artist ToArtist() => new Artist { ArtistId = ArtistId, Name = Name, Image = Image, SpotifyId = SpotifyId, Country = Country, Label = Label };

    public BasicFestivalArtist ToFestivalArtist() => new BasicFestivalArtist { ArtistId = ArtistId, Name = Name, Image = Image, SpotifyId = SpotifyId };

    public UserArtist ToUserArtist(int userArtistId, string userId) => new UserArtist
    {
        UserArtistId = userArtistId,
        Provider = 1,
        ProviderArtistId = SpotifyId,
        Name = Name,
        Image = Image,
        DateAdded = DateTime.UtcNow,
        AddedByUser = userId != null,
        UserId = userId
    };

    public SearchArtist ToSearchArtist(Catalogue catalogue, UserArtist userArtist)
    {
        var lastMonth = DateTime.UtcNow.Date.AddDays(-30);
        return new SearchArtist
        {
            ProviderArtistId = SpotifyId,
            Name = Name,
            Image = Image,
            Followers = Followers,
            ReleasesInLastMonth = catalogue.Releases.Count(c => c.Artists.Contains(SpotifyId) && c.Release.DateReleased >= lastMonth),
            UpcomingReleases = catalogue.Upcoming.Count(c => c.Artist == SpotifyId && c.Group.FirstReleaseDate >= DateTime.UtcNow.Date),
            FestivalCount = catalogue.UpcomingFestivals().Count(c => c.Lineup.Contains(SpotifyId)),
            UserArtistId = userArtist?.UserArtistId ?? 0,
            UserArtist = userArtist != null,
            DeleteFlag = userArtist?.DeleteFlag ?? false,
            Disabled = userArtist?.Disabled,
            Genres = catalogue.Genres.Where(w => Genres.Contains(w.GenreId)).ToList()
        };
    }
}

public class CatalogueRelease
{
    public int ReleaseId { get; set; }
    public string ProviderReleaseId { get; set; }
    public string ReleaseType { get; set; }
    public string Title { get; set; }
    public string Label { get; set; }
    public int Days { get; set; }
    public List<string> Artists { get; set; } = new();
    public List<Track> Tracks { get; set; } = new();
    [JsonIgnore]
    public Release Release { get; set; }
}

public class CatalogueUpcoming
{
    public int UpcomingReleaseGroupId { get; set; }
    public string MusicBrainzId { get; set; }
    public string ReleaseType { get; set; }
    public string Title { get; set; }
    public string Artist { get; set; }
    public int Days { get; set; }
    public int AddedDays { get; set; }
    public int NumberOfTracks { get; set; }
    [JsonIgnore]
    public UpcomingReleaseGroup Group { get; set; }
}

public class CatalogueCountry
{
    public string Code { get; set; }
    public string Name { get; set; }
}

public class CatalogueFestival
{
    public int FestivalId { get; set; }
    public string Name { get; set; }
    public string Slug { get; set; }
    public string City { get; set; }
    public string Country { get; set; }
    public int Days { get; set; }
    public int Length { get; set; }
    public List<string> Headliners { get; set; } = new();
    public List<string> Lineup { get; set; } = new();
    [JsonIgnore]
    public Festival Festival { get; set; }
}
