// Stand-in for the rennozo API server, which is not in this repository: the playlists and playlist filters routes.
using rennozo.Models.Entities;
using rennozo.Models.Playlists;
using rennozo.Models.Requests;
using rennozo.Models.Responses;

namespace rennozo.Api;

public static class PlaylistRoutes
{
    public static void Map(WebApplication app)
    {
        // The excluded artists come as a bare query: ?id1,id2. Playlists with an artist filter on one of them are left out.
        app.MapGet("api/playlists/", (HttpContext context) =>
        {
            var excluded = (context.Request.QueryString.Value ?? "").TrimStart('?').Split(',', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToList();
            return StandIn.Json(context.Music().Playlists.Where(w => !w.Filters.Any(a => a.PlaylistFilterType == 0 && excluded.Contains(a.ProviderArtistId))).ToList());
        });

        app.MapGet("api/playlists/{playlistId:int}", (int playlistId, HttpContext context) =>
            Find(context.Music(), playlistId) is { } playlist ? StandIn.Json(playlist) : Results.NotFound());

        app.MapGet("api/playlists/{providerPlaylistId}/checkexists", (string providerPlaylistId, HttpContext context) =>
            Find(context.Music(), providerPlaylistId) == null ? Results.NotFound() : Results.Ok());

        app.MapGet("api/playlists/{providerPlaylistId}/info", (string providerPlaylistId, HttpContext context) =>
        {
            var music = context.Music();
            var playlist = Find(music, providerPlaylistId);
            if (playlist == null)
            {
                return Results.NotFound();
            }
            var tracks = music.Tracks(playlist).ToList();
            return StandIn.Json(new PlaylistInfo
            {
                Playlist = playlist,
                ProviderId = playlist.ProviderPlaylistId,
                Name = playlist.Name,
                Image = tracks.FirstOrDefault()?.Artwork.Url,
                DateCreated = playlist.DateCreated,
                Default = playlist.Default,
                NumberOfTracks = tracks.Count,
                StatusCheckInitiated = true,
                StatusChecked = true,
                Exists = true
            });
        });

        app.MapGet("api/playlists/{providerPlaylistId}/browsetracks", (string providerPlaylistId, int limit, int offset, HttpContext context) =>
        {
            var music = context.Music();
            var playlist = Find(music, providerPlaylistId);
            return playlist == null ? Results.NotFound() : StandIn.Json(music.Tracks(playlist).Skip(offset).Take(limit).ToList());
        });

        // Creates a playlist; a playlist the user has already is made again under a new provider id, with its filters.
        app.MapPost("api/playlists/createplaylist/", async (HttpContext context) =>
        {
            var request = await context.Request.ReadAsync<Playlist>();
            var music = context.Music();
            if (string.IsNullOrWhiteSpace(request?.Name))
            {
                return Results.BadRequest("A playlist name is required");
            }
            var playlist = Find(music, request.PlaylistId) ?? Create(music, request);
            playlist.ProviderPlaylistId = MusicState.NewProviderPlaylistId();
            playlist.DateCreated = DateTime.UtcNow;
            return StandIn.Json(playlist);
        });

        app.MapPost("api/playlists/{playlistId:int}/update", async (int playlistId, HttpContext context) =>
        {
            var update = await context.Request.ReadAsync<Playlist>();
            var music = context.Music();
            var playlist = Find(music, playlistId);
            if (playlist == null || string.IsNullOrWhiteSpace(update?.Name))
            {
                return Results.NotFound();
            }
            if (update.Default)
            {
                music.Playlists.ForEach(fe => fe.Default = fe == playlist);
            }
            playlist.Name = update.Name;
            playlist.Description = update.Description;
            playlist.Public = update.Public;
            playlist.Collaborative = update.Collaborative;
            return Results.Ok();
        });

        app.MapPost("api/playlists/{playlistId:int}/delete", (int playlistId, HttpContext context) =>
            context.Music().Playlists.RemoveAll(r => r.PlaylistId == playlistId) == 0 ? Results.NotFound() : Results.Ok());

        app.MapPost("api/playlists/{playlistId:int}/addfilter", async (int playlistId, HttpContext context) =>
            AddFilters(context.Music(), playlistId, new List<PlaylistFilter> { await context.Request.ReadAsync<PlaylistFilter>() }));
        app.MapPost("api/playlists/{playlistId:int}/addfilters", async (int playlistId, HttpContext context) =>
            AddFilters(context.Music(), playlistId, await context.Request.ReadAsync<List<PlaylistFilter>>()));

        app.MapPost("api/playlists/{playlistId:int}/deletefilter", async (int playlistId, HttpContext context) =>
            DeleteFilters(context.Music(), playlistId, new List<int> { (await context.Request.ReadAsync<PlaylistFilter>())?.PlaylistFilterId ?? 0 }));
        app.MapPost("api/playlists/{playlistId:int}/deletefilters", async (int playlistId, HttpContext context) =>
            DeleteFilters(context.Music(), playlistId, await context.Request.ReadAsync<List<int>>()));

        // A playlist of the chosen artists: an artist filter for each.
        app.MapPost("api/playlists/createartistsplaylist/", async (HttpContext context) =>
        {
            var request = await context.Request.ReadAsync<CreateArtistsPlaylistRequest>();
            var music = context.Music();
            var artists = (request?.UserArtistIds ?? new()).Concat(request?.OtherArtistIds ?? new()).Select(music.Catalogue.Artist).ToList();
            if (string.IsNullOrWhiteSpace(request?.Playlist?.Name) || artists.Count == 0 || artists.Contains(null))
            {
                return Results.BadRequest();
            }
            var playlist = Create(music, request.Playlist);
            playlist.PlaylistType = "Artists";
            playlist.Filters = artists.Select(s => Filter(music, playlist.PlaylistId, 0, music.Artist(s.SpotifyId)?.UserArtistId ?? 0, s.SpotifyId, s.Name)).ToList();
            return Results.Ok();
        });

        app.MapGet("api/playlists/artist/{providerArtistId}", (string providerArtistId, HttpContext context) =>
            PlaylistOf(context.Music(), 0, providerArtistId) is { } playlist ? StandIn.Json(playlist) : Results.NotFound());

        app.MapGet("api/playlists/label/{userLabelId:int}", (int userLabelId, HttpContext context) =>
        {
            var music = context.Music();
            return music.Labels.Any(a => a.UserLabelId == userLabelId) && PlaylistOf(music, 1, userLabelId.ToString()) is { } playlist ? StandIn.Json(playlist) : Results.NotFound();
        });

        // Moves an artist, label or genre filter from its playlist to another one (made first when new); the default playlist takes what has no filter.
        app.MapPost("api/playlists/changeplaylist/", async (HttpContext context) =>
        {
            var request = await context.Request.ReadAsync<ChangePlaylistRequest>();
            var music = context.Music();
            var filter = request?.PlaylistFilter;
            if (filter == null || request.NewPlaylist == null || (request.NewPlaylist.PlaylistId != 0 && Find(music, request.NewPlaylist.PlaylistId) == null))
            {
                return Results.BadRequest();
            }
            music.Playlists.ForEach(fe => ((List<PlaylistFilter>)fe.Filters).RemoveAll(r => r.PlaylistFilterType == filter.PlaylistFilterType && Key(r) == Key(filter)));
            var playlist = Find(music, request.NewPlaylist.PlaylistId) ?? Create(music, request.NewPlaylist);
            if (!playlist.Default)
            {
                playlist.Filters.Add(Filter(music, playlist.PlaylistId, filter.PlaylistFilterType, filter.FKId, filter.ProviderArtistId, filter.DisplayName));
            }
            return Results.Ok();
        });
    }

    static Playlist Find(MusicState music, int playlistId) => music.Playlists.FirstOrDefault(f => f.PlaylistId == playlistId);

    static Playlist Find(MusicState music, string providerPlaylistId) => music.Playlists.FirstOrDefault(f => f.ProviderPlaylistId == providerPlaylistId);

    /// <summary>An artist filter is known by its provider artist id, the others by the id of their label search or genre.</summary>
    static string Key(PlaylistFilter filter) => filter.PlaylistFilterType == 0 ? filter.ProviderArtistId : filter.FKId.ToString();

    /// <summary>The playlist with a filter of that type and key, else the default playlist.</summary>
    public static Playlist PlaylistOf(MusicState music, int filterType, string key) =>
        music.Playlists.FirstOrDefault(f => f.Filters.Any(a => a.PlaylistFilterType == filterType && Key(a) == key)) ?? music.Playlists.FirstOrDefault(f => f.Default);

    static Playlist Create(MusicState music, Playlist request)
    {
        var playlist = new Playlist
        {
            PlaylistId = music.Store.NextMusicId(),
            Provider = 1,
            Name = request.Name.Trim(),
            Description = request.Description,
            ProviderPlaylistId = MusicState.NewProviderPlaylistId(),
            Public = request.Public,
            Collaborative = request.Collaborative,
            PlaylistType = "Filtered",
            DateCreated = DateTime.UtcNow,
            UserId = music.UserId,
            Filters = new List<PlaylistFilter>()
        };
        music.Playlists.Add(playlist);
        return playlist;
    }

    static PlaylistFilter Filter(MusicState music, int playlistId, int filterType, int fkId, string providerArtistId, string displayName) => new PlaylistFilter
    {
        PlaylistFilterId = music.Store.NextMusicId(),
        PlaylistFilterType = filterType,
        DisplayName = displayName,
        FKId = fkId,
        ProviderArtistId = providerArtistId,
        DateAdded = DateTime.UtcNow,
        PlaylistId = playlistId,
        Image = filterType == 0 ? music.Catalogue.Artist(providerArtistId)?.Image : null
    };

    /// <summary>Adds artist (0), label search (1) or genre (2) filters to a playlist other than the default one; each must name something the user has.</summary>
    static IResult AddFilters(MusicState music, int playlistId, List<PlaylistFilter> filters)
    {
        var playlist = Find(music, playlistId);
        if (playlist == null || playlist.Default || filters == null || filters.Count == 0)
        {
            return Answer(StatusCodes.Status400BadRequest, "Filters can be added to a playlist other than the default one");
        }
        var added = new List<PlaylistFilter>();
        foreach (var filter in filters)
        {
            var displayName = filter?.PlaylistFilterType switch
            {
                0 => music.Artist(filter.ProviderArtistId) is { } artist && artist.UserArtistId == filter.FKId ? artist.Name : null,
                1 => music.Labels.FirstOrDefault(f => f.UserLabelId == filter.FKId)?.Name,
                2 => music.Catalogue.Genres.FirstOrDefault(f => f.GenreId == filter.FKId)?.Name,
                _ => null
            };
            if (displayName == null)
            {
                return Answer(StatusCodes.Status400BadRequest, "A filter names an artist, label search or genre that is not there");
            }
            if (!playlist.Filters.Concat(added).Any(a => a.PlaylistFilterType == filter.PlaylistFilterType && Key(a) == Key(filter)))
            {
                added.Add(Filter(music, playlistId, filter.PlaylistFilterType, filter.FKId, filter.ProviderArtistId, displayName));
            }
        }
        added.ForEach(playlist.Filters.Add);
        return Answer(StatusCodes.Status200OK, added.Count + " filters added");
    }

    static IResult DeleteFilters(MusicState music, int playlistId, List<int> playlistFilterIds)
    {
        var playlist = Find(music, playlistId);
        if (playlist == null || playlistFilterIds == null || ((List<PlaylistFilter>)playlist.Filters).RemoveAll(r => playlistFilterIds.Contains(r.PlaylistFilterId)) == 0)
        {
            return Results.NotFound();
        }
        return Results.Ok();
    }

    /// <summary>An ApiResponse in the body, whatever the status, as AddPlaylistFilter(s)Async reads it.</summary>
    static IResult Answer(int statusCode, string message) => StandIn.Json(new ApiResponse
    {
        Success = statusCode == StatusCodes.Status200OK,
        Error = statusCode != StatusCodes.Status200OK,
        Message = message
    }, statusCode);
}
