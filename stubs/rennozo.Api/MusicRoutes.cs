// Stand-in for the rennozo API server, which is not in this repository: artists, releases, labels, playlists and festivals routes.
using rennozo.Models.Users;

namespace rennozo.Api;

public static class MusicRoutes
{
    public static void Map(WebApplication app)
    {
        ArtistRoutes.Map(app);
        ReleaseRoutes.Map(app);
        LabelRoutes.Map(app);
        PlaylistRoutes.Map(app);
        FestivalRoutes.Map(app);

        app.MapGet("api/users/homestats/", (HttpContext context) =>
        {
            var music = context.Music();
            return StandIn.Json(new UserHomeStats
            {
                LatestReleaseListItems = music.NewReleases().Take(10).Select(music.ListItem).ToList(),
                UpcomingReleases = music.Upcoming().OrderBy(o => o.UpcomingReleaseGroup.FirstReleaseDate).Take(10).ToList(),
                LatestUpcomingReleaseNotifications = music.Upcoming().OrderByDescending(o => o.DateSent).Take(10).ToList(),
                LatestArtistsAdded = music.Artists.Where(w => !w.DeleteFlag).OrderByDescending(o => o.DateAdded).ThenByDescending(o => o.UserArtistId).Take(10).ToList()
            });
        });

        app.MapGet("api/users/accountdata", (HttpContext context) => StandIn.Json(AccountData(context.Music(), true)));
        app.MapGet("api/users/accountdata-noartists/", (HttpContext context) => StandIn.Json(AccountData(context.Music(), false)));
    }

    /// <summary>The music state of the signed-in user.</summary>
    public static MusicState Music(this HttpContext context) => context.RequestServices.GetRequiredService<Store>().MusicOf(context.UserId());

    static UserAccountData AccountData(MusicState music, bool withArtists) => new UserAccountData
    {
        ArtistTotal = music.Artists.Count(c => !c.DeleteFlag),
        LabelSearches = music.Labels,
        LatestArtists = withArtists ? music.Artists.Where(w => !w.DeleteFlag).OrderByDescending(o => o.DateAdded).ThenByDescending(o => o.UserArtistId).Take(48).ToList() : null,
        Playlists = music.Playlists
    };
}
