// Stand-in for the rennozo API server, which is not in this repository: the music catalogue and each user's music state.
using System.Collections.Concurrent;
using rennozo.Models.Artists;
using rennozo.Models.Entities;
using rennozo.Models.Releases;
using rennozo.Models.Requests;
using rennozo.Models.Spotify;

namespace rennozo.Api;

public partial class Store
{
    int _lastMusicId;

    public Catalogue Catalogue { get; } = Catalogue.Load(Path.Combine(AppContext.BaseDirectory, "catalogue.json"));

    /// <summary>Each user's artists, label searches and playlists, keyed by user id.</summary>
    public ConcurrentDictionary<string, MusicState> Music { get; } = new();

    public int NextMusicId() => Interlocked.Increment(ref _lastMusicId);

    public MusicState MusicOf(string userId) => Music.GetOrAdd(userId, id => new MusicState(this, id));
}

/// <summary>One user's music: what they follow and search for, and what follows from it (new releases, upcoming releases, playlist tracks).</summary>
public class MusicState
{
    /// <summary>How far back a catalogue release counts as a new release.</summary>
    public const int NewReleaseDays = 60;

    readonly Store _store;

    public MusicState(Store store, string userId)
    {
        _store = store;
        UserId = userId;
        Playlists.Add(new Playlist
        {
            PlaylistId = store.NextMusicId(),
            Provider = 1,
            Name = "rennozo New Releases",
            Description = "The new releases of the artists and labels you follow",
            ProviderPlaylistId = NewProviderPlaylistId(),
            PlaylistType = "Default",
            DateCreated = DateTime.UtcNow,
            Default = true,
            UserId = userId,
            Filters = new List<PlaylistFilter>()
        });
    }

    public string UserId { get; }
    public Store Store => _store;
    public Catalogue Catalogue => _store.Catalogue;
    public List<UserArtist> Artists { get; } = new();
    public List<UserLabel> Labels { get; } = new();
    public List<Playlist> Playlists { get; } = new();

    public static string NewProviderPlaylistId() => Guid.NewGuid().ToString("N").Substring(0, 22);

    public UserArtist Artist(string providerArtistId) => Artists.FirstOrDefault(f => f.ProviderArtistId == providerArtistId);

    public SearchArtist SearchArtist(CatalogueArtist artist) => artist.ToSearchArtist(Catalogue, Artist(artist.SpotifyId));

    public bool Follows(string providerArtistId) => Artists.Any(a => a.ProviderArtistId == providerArtistId && !a.DeleteFlag);

    public static bool LabelMatches(UserLabel userLabel, string labelName) => labelName != null && (userLabel.NameMatchType == 1
        ? labelName.Contains(userLabel.Name, StringComparison.OrdinalIgnoreCase)
        : labelName.Equals(userLabel.Name, StringComparison.OrdinalIgnoreCase));

    /// <summary>A label search that brings the release in: its label matches and none of its artists is excluded.</summary>
    public bool FromLabelSearch(CatalogueRelease release, UserLabel userLabel) => LabelMatches(userLabel, release.Label)
        && !userLabel.ExcludeArtists.Any(a => release.Artists.Contains(a.ProviderArtistId));

    /// <summary>The user's new releases, newest first: recent releases of the active artists they follow or of their label searches.</summary>
    public IEnumerable<CatalogueRelease> NewReleases(GetUserNewReleasesRequest request = null)
    {
        var now = DateTime.UtcNow;
        var since = request?.TodayOnly == true ? now.Date : now.Date.AddDays(-NewReleaseDays);
        if (request?.DateNavOption != null && Since(request.DateNavOption) > since)
        {
            since = Since(request.DateNavOption);
        }
        var excluded = (_store.User(UserId)?.ExcludedReleaseTypes ?? "").ToUpperInvariant();
        return Catalogue.Releases
            .Where(w => w.Release.DateReleased >= since && w.Release.DateReleased <= now)
            .Where(w => w.Artists.Any(Follows) || Labels.Any(a => FromLabelSearch(w, a)))
            .Where(w => !excluded.Contains(w.ReleaseType.ToUpperInvariant()))
            .Where(w => request?.ReleaseTypes == null || request.ReleaseTypes.Count == 0 || request.ReleaseTypes.Contains(w.ReleaseType, StringComparer.OrdinalIgnoreCase))
            .OrderByDescending(o => o.Release.DateReleased).ThenByDescending(o => o.ReleaseId);
    }

    public static DateTime Since(ReleasesListDateNavOption option) => (option.DatePeriod ?? "").ToLowerInvariant().TrimEnd('s') switch
    {
        "week" => DateTime.UtcNow.Date.AddDays(-7 * option.DatePeriodValue),
        "month" => DateTime.UtcNow.Date.AddMonths(-option.DatePeriodValue),
        _ => DateTime.UtcNow.Date.AddDays(-option.DatePeriodValue)
    };

    /// <summary>Searches the user's new releases by title, artist and label.</summary>
    public IEnumerable<CatalogueRelease> SearchReleases(string searchTerm) => NewReleases().Where(w => string.IsNullOrWhiteSpace(searchTerm)
        || new[] { w.Title, w.Release.Artist, w.Label }.Any(a => a.Contains(searchTerm.Trim(), StringComparison.OrdinalIgnoreCase)));

    public bool FilterMatches(PlaylistFilter filter, CatalogueRelease release) => filter.PlaylistFilterType switch
    {
        0 => release.Artists.Contains(filter.ProviderArtistId),
        1 => Labels.Any(a => a.UserLabelId == filter.FKId && FromLabelSearch(release, a)),
        2 => release.Artists.Any(a => Catalogue.Artist(a).Genres.Contains(filter.FKId)),
        _ => false
    };

    /// <summary>The playlist a release goes to: the first playlist with a matching filter, else the default playlist.</summary>
    public Playlist PlaylistFor(CatalogueRelease release) => Playlists.FirstOrDefault(f => !f.Default && f.Filters.Any(a => FilterMatches(a, release)))
        ?? Playlists.FirstOrDefault(f => f.Default);

    public ReleaseNotification Notification(CatalogueRelease release)
    {
        var playlist = PlaylistFor(release);
        return new ReleaseNotification
        {
            ReleaseNotificationId = release.ReleaseId,
            Sent = true,
            DateSent = release.Release.DateReleased,
            ReleaseId = release.ReleaseId,
            Release = release.Release,
            PlaylistId = playlist?.PlaylistId,
            Playlist = playlist
        };
    }

    public ReleaseListItem ListItem(CatalogueRelease release)
    {
        var playlist = PlaylistFor(release);
        return new ReleaseListItem
        {
            DateSent = release.Release.DateReleased,
            ReleaseNotificationId = release.ReleaseId,
            ReleaseId = release.ReleaseId,
            ProviderReleaseId = release.ProviderReleaseId,
            Artwork = release.Release.Artwork,
            Title = release.Title,
            ReleaseType = release.ReleaseType,
            NumberOfTracks = release.Tracks.Count,
            Artist = release.Release.Artist,
            Label = release.Label,
            PlaylistId = playlist?.PlaylistId,
            PlaylistDefault = playlist?.Default ?? false,
            PlaylistName = playlist?.Name,
            PlaylistProviderId = playlist?.ProviderPlaylistId
        };
    }

    /// <summary>Upcoming releases of the active artists the user follows; sent on the day they were found.</summary>
    public IEnumerable<UpcomingReleaseGroupNotification> Upcoming() => Catalogue.Upcoming
        .Where(w => w.Group.FirstReleaseDate >= DateTime.UtcNow.Date && Follows(w.Artist))
        .Select(s => new UpcomingReleaseGroupNotification
        {
            UpcomingReleaseGroupNotificationId = s.UpcomingReleaseGroupId,
            Sent = true,
            DateSent = s.Group.DateAdded,
            UpcomingReleaseGroupId = s.UpcomingReleaseGroupId,
            UpcomingReleaseGroup = s.Group
        });

    /// <summary>The tracks of the new releases that go to the playlist, newest first.</summary>
    public IEnumerable<PlaylistTrack> Tracks(Playlist playlist) => NewReleases()
        .Where(w => PlaylistFor(w) == playlist)
        .SelectMany(s => s.Tracks.Select(t => new PlaylistTrack
        {
            TrackName = t.Name,
            Artists = s.Release.Artist,
            ReleaseName = s.Title,
            DateAdded = s.Release.DateReleased,
            Artwork = new Image { Url = s.Release.Artwork }
        }));
}
