// Stand-in for the rennozo API server, which is not in this repository: the label searches routes.
using rennozo.Models.Artists;
using rennozo.Models.Entities;
using rennozo.Models.Labels;

namespace rennozo.Api;

public static class LabelRoutes
{
    public static void Map(WebApplication app)
    {
        app.MapGet("api/labels/", (HttpContext context) => StandIn.Json(context.Music().Labels));

        app.MapGet("api/labels/search/{searchTerm}", (string searchTerm, HttpContext context) =>
            StandIn.Json(context.Music().Labels.Where(w => w.Name.Contains(Uri.UnescapeDataString(searchTerm).Trim(), StringComparison.OrdinalIgnoreCase)).ToList()));

        // The label searches that a release's label name matches.
        app.MapGet("api/labels/matching/{labelName}", (string labelName, HttpContext context) =>
            StandIn.Json(context.Music().Labels.Where(w => MusicState.LabelMatches(w, Uri.UnescapeDataString(labelName))).ToList()));

        app.MapGet("api/labels/{userLabelId:int}", (int userLabelId, HttpContext context) =>
            context.Music().Labels.FirstOrDefault(f => f.UserLabelId == userLabelId) is { } userLabel ? StandIn.Json(userLabel) : Results.NotFound());

        // The labels of the user's new releases, with their artists.
        app.MapGet("api/labels/fromreleases/", (HttpContext context) =>
        {
            var music = context.Music();
            return StandIn.Json(music.NewReleases().GroupBy(g => g.Label).OrderBy(o => o.Key).Select(s => new LabelWithArtists
            {
                Name = s.Key,
                Artists = s.SelectMany(r => r.Artists).Distinct().Select(music.Catalogue.Artist).Select(a => new BasicArtist { ArtistId = a.ArtistId, Name = a.Name }).ToList()
            }).ToList());
        });

        app.MapPost("api/labels/addlabel/", async (HttpContext context) =>
        {
            var userLabel = await context.Request.ReadAsync<UserLabel>();
            var music = context.Music();
            if (string.IsNullOrWhiteSpace(userLabel?.Name))
            {
                return Results.BadRequest("A label name is required");
            }
            if (music.Labels.Any(a => a.Name.Equals(userLabel.Name.Trim(), StringComparison.OrdinalIgnoreCase) && a.NameMatchType == userLabel.NameMatchType))
            {
                return Results.Conflict("This label search exists already");
            }
            music.Labels.Add(new UserLabel
            {
                UserLabelId = music.Store.NextMusicId(),
                Name = userLabel.Name.Trim(),
                NameMatchType = userLabel.NameMatchType,
                Custom = userLabel.Custom,
                DateAdded = DateTime.UtcNow,
                UserId = music.UserId,
                ExcludeArtists = new List<UserLabelExcludeArtist>()
            });
            return Results.Ok();
        });

        app.MapPost("api/labels/updatelabel/", async (HttpContext context) =>
        {
            var update = await context.Request.ReadAsync<UserLabel>();
            var userLabel = context.Music().Labels.FirstOrDefault(f => f.UserLabelId == update?.UserLabelId);
            if (userLabel == null || string.IsNullOrWhiteSpace(update.Name))
            {
                return Results.NotFound();
            }
            userLabel.Name = update.Name.Trim();
            userLabel.NameMatchType = update.NameMatchType;
            return Results.Ok();
        });

        // Deletes a label search and the playlist filters made of it.
        app.MapPost("api/labels/deletelabel/", async (HttpContext context) =>
        {
            var delete = await context.Request.ReadAsync<UserLabel>();
            var music = context.Music();
            if (music.Labels.RemoveAll(r => r.UserLabelId == delete?.UserLabelId) == 0)
            {
                return Results.NotFound();
            }
            music.Playlists.ForEach(fe => ((List<PlaylistFilter>)fe.Filters).RemoveAll(r => r.PlaylistFilterType == 1 && r.FKId == delete.UserLabelId));
            return Results.Ok();
        });

        app.MapPost("api/labels/{userLabelId:int}/excludeartist/", async (int userLabelId, HttpContext context) =>
            Exclude(context.Music(), userLabelId, new List<SearchArtist> { await context.Request.ReadAsync<SearchArtist>() }, true));
        app.MapPost("api/labels/{userLabelId:int}/excludeartists/", async (int userLabelId, HttpContext context) =>
            Exclude(context.Music(), userLabelId, await context.Request.ReadAsync<List<SearchArtist>>(), true));
        app.MapPost("api/labels/{userLabelId:int}/deleteexcludedartist/", async (int userLabelId, HttpContext context) =>
            Exclude(context.Music(), userLabelId, new List<SearchArtist> { await context.Request.ReadAsync<SearchArtist>() }, false));
        app.MapPost("api/labels/{userLabelId:int}/deleteexcludedartists/", async (int userLabelId, HttpContext context) =>
            Exclude(context.Music(), userLabelId, await context.Request.ReadAsync<List<SearchArtist>>(), false));
    }

    /// <summary>Excludes artists from a label search (their releases no longer come in through it), or takes them off the excluded list.</summary>
    static IResult Exclude(MusicState music, int userLabelId, List<SearchArtist> artists, bool exclude)
    {
        var userLabel = music.Labels.FirstOrDefault(f => f.UserLabelId == userLabelId);
        if (userLabel == null || artists == null || artists.Any(a => string.IsNullOrEmpty(a?.ProviderArtistId)))
        {
            return Results.NotFound();
        }
        foreach (var artist in artists)
        {
            userLabel.ExcludeArtists.RemoveAll(r => r.ProviderArtistId == artist.ProviderArtistId);
            if (exclude)
            {
                userLabel.ExcludeArtists.Add(new UserLabelExcludeArtist
                {
                    UserLabelExcludeArtistId = music.Store.NextMusicId(),
                    Name = artist.Name,
                    ProviderArtistId = artist.ProviderArtistId,
                    DateAdded = DateTime.UtcNow,
                    Image = music.Catalogue.Artist(artist.ProviderArtistId)?.Image,
                    UserLabelId = userLabelId
                });
            }
        }
        return Results.Ok();
    }
}
