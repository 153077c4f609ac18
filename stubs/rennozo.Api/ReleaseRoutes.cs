// Stand-in for the rennozo API server, which is not in this repository: the new releases, share and upcoming releases routes.
using System.Collections.ObjectModel;
using rennozo.Models.Entities;
using rennozo.Models.Helpers;
using rennozo.Models.Releases;
using rennozo.Models.Requests;

namespace rennozo.Api;

public static class ReleaseRoutes
{
    public static void Map(WebApplication app)
    {
        app.MapPost("api/releases/", async (HttpContext context) =>
        {
            var request = await context.Request.ReadAsync<GetUserNewReleasesRequest>();
            var music = context.Music();
            return StandIn.Json(await PagingHelper<ReleaseNotification>.ApplyPagingAsync(request?.PagingRequest, music.NewReleases(request).Select(music.Notification)));
        });

        app.MapPost("api/releases/listitems/", async (HttpContext context) =>
        {
            var request = await context.Request.ReadAsync<GetUserNewReleasesRequest>();
            var music = context.Music();
            return StandIn.Json(await PagingHelper<ReleaseListItem>.ApplyPagingAsync(request?.PagingRequest, music.NewReleases(request).Select(music.ListItem)));
        });

        app.MapPost("api/releases/listitems/nopaging/", async (HttpContext context) =>
        {
            var request = await context.Request.ReadAsync<GetUserNewReleasesRequest>();
            var music = context.Music();
            return StandIn.Json((await PagingHelper<ReleaseListItem>.ApplyPagingAsync(request?.PagingRequest, music.NewReleases(request).Select(music.ListItem))).Results);
        });

        app.MapPost("api/releases/search/", async (HttpContext context) =>
        {
            var request = await context.Request.ReadAsync<SearchUserReleasesRequest>();
            var music = context.Music();
            return StandIn.Json(music.SearchReleases(request?.SearchTerm).Select(music.Notification).ToList());
        });

        app.MapPost("api/releases/search/listitems/", async (HttpContext context) =>
        {
            var request = await context.Request.ReadAsync<SearchUserReleasesRequest>();
            var music = context.Music();
            return StandIn.Json(music.SearchReleases(request?.SearchTerm).Select(music.ListItem).ToList());
        });

        // The new releases of the period, grouped by day, with the counts of each group.
        app.MapPost("api/releases/grouped/", async (HttpContext context) =>
        {
            var option = await context.Request.ReadAsync<ReleasesListDateNavOption>();
            var music = context.Music();
            var releases = music.NewReleases(new GetUserNewReleasesRequest { DateNavOption = option }).ToList();
            var groups = await DateGroupHelper.GroupNewReleasesAsync(new ObservableCollection<ReleaseNotificationDateGroup>(), releases.Select(music.Notification).ToList());
            foreach (var group in groups)
            {
                var types = group.ReleaseNotifications.Select(s => s.Release.ReleaseType.ToUpperInvariant()).ToList();
                group.ReleaseNotificationCount = types.Count;
                group.AlbumCount = types.Count(c => c == "ALBUM");
                group.SingleCount = types.Count(c => c == "SINGLE");
                group.CompilationCount = types.Count(c => c == "COMPILATION");
                group.ArtistSummaryList = group.ReleaseNotifications.Select(s => s.Release.Artist).Distinct().ToList();
            }
            return StandIn.Json(groups.ToList());
        });

        app.MapGet("api/releases/details/{releaseId:int}", (int releaseId, HttpContext context) => FullRelease(context.Music().Catalogue, releaseId, context.Music()));
        app.MapGet("api/releases/{releaseId:int}", (int releaseId, HttpContext context) => FullRelease(context.Music().Catalogue, releaseId, context.Music()));
        app.MapGet("api/share/{providerReleaseId}", (string providerReleaseId, Store store) =>
            FullRelease(store.Catalogue, store.Catalogue.Releases.FirstOrDefault(f => f.ProviderReleaseId == providerReleaseId)?.ReleaseId ?? 0, null));

        // Marks the tracks that appeared on an earlier release of the same artists (earlier singles left aside when asked).
        app.MapPost("api/releases/checktracksforrepeats/", async (HttpContext context) =>
        {
            var request = await context.Request.ReadAsync<CheckTracksRequest>();
            var catalogue = context.Music().Catalogue;
            var release = catalogue.Release(request?.FullRelease?.Release?.ReleaseId ?? 0);
            if (release == null)
            {
                return Results.NotFound();
            }
            var earlierTracks = catalogue.Releases
                .Where(w => w.Release.DateReleased < release.Release.DateReleased && w.Artists.Intersect(release.Artists).Any())
                .Where(w => !(request.IgnoreRepeatSingleTracks && w.ReleaseType == "Single"))
                .SelectMany(s => s.Tracks).Select(s => s.Name).ToHashSet(StringComparer.OrdinalIgnoreCase);
            return StandIn.Json((request.FullRelease.Tracks ?? release.Tracks)
                .Select(s => new Track { Name = s.Name, Duration = s.Duration, TrackNumber = s.TrackNumber, Repeat = earlierTracks.Contains(s.Name) }).ToList());
        });

        // Ordered by release date, or by the date they were found ("DateAdded").
        app.MapPost("api/releases/upcoming/", async (HttpContext context) =>
        {
            var request = await context.Request.ReadAsync<GetUserUpcomingReleasesRequest>();
            var upcoming = context.Music().Upcoming();
            upcoming = string.Equals(request?.PagingRequest?.OrderBy, "DateAdded", StringComparison.OrdinalIgnoreCase)
                ? upcoming.OrderByDescending(o => o.DateSent)
                : upcoming.OrderBy(o => o.UpcomingReleaseGroup.FirstReleaseDate);
            return StandIn.Json((await PagingHelper<UpcomingReleaseGroupNotification>.ApplyPagingAsync(request?.PagingRequest, upcoming)).Results);
        });
    }

    static IResult FullRelease(Catalogue catalogue, int releaseId, MusicState music) =>
        catalogue.Release(releaseId) is { } release ? StandIn.Json(catalogue.FullRelease(release, music)) : Results.NotFound();
}
