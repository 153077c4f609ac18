// Stand-in for the rennozo API server, which is not in this repository: the artists routes.
using rennozo.Models.Artists;
using rennozo.Models.Entities;
using rennozo.Models.Helpers;
using rennozo.Models.Requests;
using rennozo.Models.Responses;
using rennozo.Models.Spotify;

namespace rennozo.Api;

public static class ArtistRoutes
{
    public static void Map(WebApplication app)
    {
        app.MapGet("api/artists/", (HttpContext context) => StandIn.Json(context.Music().Artists.Where(w => !w.DeleteFlag).ToList()));
        app.MapGet("api/artists/inactive/", (HttpContext context) => StandIn.Json(context.Music().Artists.Where(w => w.DeleteFlag).ToList()));

        app.MapPost("api/artists/", async (HttpContext context) =>
        {
            var request = await context.Request.ReadAsync<GetUserArtistsRequest>();
            return StandIn.Json(await PagingHelper<UserArtist>.ApplyPagingAsync(request?.PagingRequest, UserArtists(context.Music(), request)));
        });

        app.MapPost("api/artists/nopaging/", async (HttpContext context) =>
        {
            var request = await context.Request.ReadAsync<GetUserArtistsRequest>();
            return StandIn.Json((await PagingHelper<UserArtist>.ApplyPagingAsync(request?.PagingRequest, UserArtists(context.Music(), request))).Results);
        });

        app.MapGet("api/artists/{providerArtistId}", (string providerArtistId, HttpContext context) =>
        {
            var userArtist = context.Music().Artist(providerArtistId);
            return userArtist == null ? Results.NotFound() : StandIn.Json(userArtist);
        });

        app.MapGet("api/artists/{providerArtistId}/full/", (string providerArtistId, HttpContext context) =>
        {
            var music = context.Music();
            var artist = music.Catalogue.Artist(providerArtistId);
            if (artist == null)
            {
                return Results.NotFound();
            }
            return StandIn.Json(new FullArtist
            {
                Artist = music.Artist(providerArtistId) ?? artist.ToUserArtist(0, null),
                Image = new Image { Url = artist.Image },
                Playlist = PlaylistRoutes.PlaylistOf(music, 0, providerArtistId),
                RecentReleases = music.NewReleases().Where(w => w.Artists.Contains(providerArtistId)).Select(music.Notification).ToList(),
                UpcomingReleases = music.Upcoming().Where(w => w.UpcomingReleaseGroup.Artist.SpotifyId == providerArtistId).OrderBy(o => o.UpcomingReleaseGroup.FirstReleaseDate).ToList()
            });
        });

        app.MapGet("api/artists/{providerArtistId}/image/", (string providerArtistId, HttpContext context) =>
        {
            var artist = context.Music().Catalogue.Artist(providerArtistId);
            return artist == null ? Results.NotFound() : StandIn.Json(new Image { Url = artist.Image });
        });

        app.MapPost("api/artists/activateartists/", async Task<IResult> (HttpContext context) => SetActive(context.Music(), await context.Request.ReadAsync<List<string>>(), true));
        app.MapPost("api/artists/deactivateartists/", async Task<IResult> (HttpContext context) => SetActive(context.Music(), await context.Request.ReadAsync<List<string>>(), false));
        app.MapPost("api/artists/deactivateartistsrequest/", async Task<IResult> (HttpContext context) =>
            SetActive(context.Music(), (await context.Request.ReadAsync<DeleteArtistsRequest>())?.Artists?.Select(s => s.ProviderArtistId).ToList(), false));

        app.MapPost("api/artists/deleteunfollowedartists/", async (HttpContext context) =>
        {
            var request = await context.Request.ReadAsync<DeleteUnfollowedArtistsRequest>();
            context.Music().Artists.RemoveAll(r => (!r.Follows && !r.AddedByUser) || (request?.InactiveArtists == true && r.DeleteFlag));
            return Results.Ok();
        });

        // Searches the catalogue; the search term is one path segment.
        app.MapGet("api/artists/search/{searchTerm}", (string searchTerm, HttpContext context) =>
        {
            var music = context.Music();
            var term = Uri.UnescapeDataString(searchTerm).Trim();
            if (term.Length == 0)
            {
                return Results.BadRequest("A search term is required");
            }
            return StandIn.Json(music.Catalogue.Artists.Where(w => w.Name.Contains(term, StringComparison.OrdinalIgnoreCase))
                .Select(s => music.SearchArtist(s)).ToList());
        });

        // Searches the user's active artists.
        app.MapGet("api/artists/search-user/{searchTerm}", (string searchTerm, HttpContext context) =>
        {
            var music = context.Music();
            var term = Uri.UnescapeDataString(searchTerm).Trim();
            if (term.Length == 0)
            {
                return Results.BadRequest("A search term is required");
            }
            return StandIn.Json(music.Artists.Where(w => !w.DeleteFlag && w.Name.Contains(term, StringComparison.OrdinalIgnoreCase))
                .Select(s => music.SearchArtist(music.Catalogue.Artist(s.ProviderArtistId))).ToList());
        });

        // Follows a catalogue artist (or makes a deactivated one active again); its releases become the user's new releases.
        app.MapPost("api/artists/addartist/", async (HttpContext context) =>
        {
            var request = await context.Request.ReadAsync<SearchArtist>();
            var music = context.Music();
            var artist = music.Catalogue.Artist(request?.ProviderArtistId);
            if (artist == null)
            {
                return Results.NotFound();
            }
            var releaseCount = music.NewReleases().Count();
            var userArtist = music.Artist(artist.SpotifyId);
            if (userArtist == null)
            {
                music.Artists.Add(artist.ToUserArtist(music.Store.NextMusicId(), music.UserId));
            }
            else
            {
                userArtist.DeleteFlag = false;
            }
            return StandIn.Json(new AddArtistResponse { NewReleaseCount = music.NewReleases().Count() - releaseCount });
        });

        app.MapPost("api/artists/searchgenres/", async (HttpContext context) =>
        {
            var request = await context.Request.ReadAsync<SearchRequest>();
            var music = context.Music();
            var term = request?.SearchTerm?.Trim() ?? "";
            if (term.Length == 0)
            {
                return Results.BadRequest("A search term is required");
            }
            var playlist = music.Playlists.FirstOrDefault(f => f.PlaylistId == request.PlaylistId);
            return StandIn.Json(new SearchGenresResponse
            {
                Artists = music.Catalogue.Artists.Where(w => w.Name.Contains(term, StringComparison.OrdinalIgnoreCase))
                    .Select(s => music.SearchArtist(s)).ToList(),
                Genres = music.Catalogue.Genres.Where(w => w.Name.Contains(term, StringComparison.OrdinalIgnoreCase)).Select(s => new Genre
                {
                    GenreId = s.GenreId,
                    Name = s.Name,
                    Disabled = playlist?.Filters.Any(a => a.PlaylistFilterType == 2 && a.FKId == s.GenreId) == true
                }).ToList()
            });
        });

        app.MapGet("api/artists/label/", (string labelName, HttpContext context) => StandIn.Json(LabelArtists(context.Music(), labelName, "")));
        app.MapGet("api/artists/searchlabel/", (string searchTerm, string labelName, HttpContext context) => StandIn.Json(LabelArtists(context.Music(), labelName, searchTerm)));
    }

    static IEnumerable<UserArtist> UserArtists(MusicState music, GetUserArtistsRequest request)
    {
        var artists = music.Artists.Where(w => !w.DeleteFlag
            && (string.IsNullOrWhiteSpace(request?.SearchTerm) || w.Name.Contains(request.SearchTerm.Trim(), StringComparison.OrdinalIgnoreCase)));
        var paging = request?.PagingRequest;
        if (paging?.OrderBy == "Name")
        {
            return paging.Ascending ? artists.OrderBy(o => o.Name) : artists.OrderByDescending(o => o.Name);
        }
        return paging?.Ascending == true ? artists.OrderBy(o => o.DateAdded).ThenBy(o => o.UserArtistId) : artists.OrderByDescending(o => o.DateAdded).ThenByDescending(o => o.UserArtistId);
    }

    static IResult SetActive(MusicState music, List<string> providerArtistIds, bool active)
    {
        var artists = music.Artists.Where(w => providerArtistIds?.Contains(w.ProviderArtistId) == true).ToList();
        if (artists.Count == 0)
        {
            return Results.NotFound();
        }
        artists.ForEach(fe => fe.DeleteFlag = !active);
        return Results.Ok();
    }

    /// <summary>The catalogue artists with releases on that label (on the labels a partial label search of that name matches), matching the search term.</summary>
    static List<SearchArtist> LabelArtists(MusicState music, string labelName, string searchTerm) => music.Catalogue.Releases
        .Where(w => MusicState.LabelMatches(music.Labels.FirstOrDefault(f => f.Name.Equals(labelName, StringComparison.OrdinalIgnoreCase)) ?? new UserLabel { Name = labelName }, w.Label))
        .SelectMany(s => s.Artists).Distinct().Select(music.Catalogue.Artist)
        .Where(w => w.Name.Contains(searchTerm ?? "", StringComparison.OrdinalIgnoreCase))
        .Select(s => music.SearchArtist(s)).ToList();
}
