/*
 * Tests playlists and their filters, using track counts read from the provider playlist to see
 * where each followed artist's tracks land. A user starts with one default playlist that holds the
 * followed artist's tracks. Adding a filter to another playlist moves the matching tracks there,
 * and deleting the filters sends them back. Deleting a playlist hands its label back to the
 * default playlist. One test covers a label filter and recreating a playlist; the other covers a
 * genre filter and an artist filter moved between playlists.
 */
using rennozo.Models.Entities;
using rennozo.Models.Requests;
using Xunit;

namespace rennozo.Tests;

[Collection("StandIn")]
public class PlaylistTests
{
    readonly StandInFixture _standIn;

    public PlaylistTests(StandInFixture standIn) => _standIn = standIn;

    [Fact]
    public async Task Playlist_IsCreatedUpdatedRecreatedAndDeleted_AndItsLabelFilterTakesTheLabelsTracks()
    {
        var session = await _standIn.SignInFollowingAsync(Music.VelvetHarbour);
        var api = session.Api;
        var defaultPlaylist = Assert.Single(await api.GetPlaylistsAsync());
        Assert.True(defaultPlaylist.Default);
        // The one followed artist has nine tracks, all on the default playlist while no filter
        // exists.
        Assert.Equal(9, (await api.GetPlaylistInfoAsync(defaultPlaylist.ProviderPlaylistId)).NumberOfTracks);

        // A new playlist gets both a PlaylistId and a ProviderPlaylistId; the existence check asks
        // by the provider id.
        var playlist = await api.CreatePlaylistAsync(new Playlist { Name = "Northern", Description = "Label picks" });
        Assert.True(await api.CheckPlaylistExistsAsync(playlist.ProviderPlaylistId));
        // The ampersand in the new name must be saved and read back intact.
        playlist.Name = "Northern & Friends";
        Assert.True(await api.UpdatePlaylistAsync(playlist));
        Assert.Equal("Northern & Friends", (await api.GetPlaylistAsync(playlist.PlaylistId)).Name);

        Assert.True(await api.AddUserLabelAsync(new UserLabel { Name = "Northern Lights Records" }));
        var label = Assert.Single(await api.GetUserLabelsAsync());
        // PlaylistFilterType 1 with the label's UserLabelId as FKId makes this a label filter,
        // after which the label reports this playlist as its own.
        var added = await api.AddPlaylistFilterAsync(new PlaylistFilter { PlaylistId = playlist.PlaylistId, PlaylistFilterType = 1, FKId = label.UserLabelId, DisplayName = label.Name });
        Assert.True(added.Success);
        Assert.Equal(playlist.PlaylistId, (await api.GetUserLabelPlaylistAsync(label.UserLabelId)).PlaylistId);
        var info = await api.GetPlaylistInfoAsync(playlist.ProviderPlaylistId);
        Assert.Equal(9 + 3, info.NumberOfTracks); // Velvet Harbour's and, through the label search, Mara Quell's and Ada Finch's
        // The default playlist drops to zero, so the followed artist's nine tracks now sit only on
        // the filtered playlist.
        Assert.Equal(0, (await api.GetPlaylistInfoAsync(defaultPlaylist.ProviderPlaylistId)).NumberOfTracks);

        // Creating again from an existing playlist keeps its PlaylistId and its filter but makes a
        // new provider playlist, and the old provider playlist no longer exists.
        var recreated = await api.CreatePlaylistAsync(playlist);
        Assert.Equal(playlist.PlaylistId, recreated.PlaylistId);
        Assert.NotEqual(playlist.ProviderPlaylistId, recreated.ProviderPlaylistId);
        Assert.Single(recreated.Filters);
        Assert.False(await api.CheckPlaylistExistsAsync(playlist.ProviderPlaylistId));

        Assert.True(await api.DeletePlaylistAsync(playlist.PlaylistId));
        Assert.Null(await api.GetPlaylistAsync(playlist.PlaylistId));
        // Once the playlist is deleted, the label's playlist falls back to the default one.
        Assert.Equal(defaultPlaylist.PlaylistId, (await api.GetUserLabelPlaylistAsync(label.UserLabelId)).PlaylistId);
    }

    [Fact]
    public async Task PlaylistFilters_MoveTheirReleasesTracks_OffTheDefaultPlaylist_AndBackWhenDeleted()
    {
        var session = await _standIn.SignInFollowingAsync(Music.VelvetHarbour, Music.KiteTheory);
        var api = session.Api;
        var defaultPlaylist = Assert.Single(await api.GetPlaylistsAsync());
        var playlist = await api.CreatePlaylistAsync(new Playlist { Name = "House" });

        // Searching genres with a PlaylistId marks any genre already used as a filter on that
        // playlist as Disabled, as the second search shows after the house filter is added.
        var house = Assert.Single((await api.SearchGenresAsync(new SearchRequest { SearchTerm = "house", PlaylistId = playlist.PlaylistId })).Genres);
        var genreFilter = new PlaylistFilter { PlaylistId = playlist.PlaylistId, PlaylistFilterType = 2, FKId = house.GenreId, DisplayName = house.Name };
        Assert.True((await api.AddPlaylistFiltersAsync(playlist.PlaylistId, new() { genreFilter })).Success);
        Assert.True(Assert.Single((await api.SearchGenresAsync(new SearchRequest { SearchTerm = "house", PlaylistId = playlist.PlaylistId })).Genres).Disabled);

        // Kite Theory's three releases (house): Crosswind, Updraft (2 tracks), Night & Day Sessions (3 tracks), newest first.
        Assert.Equal(6, (await api.GetPlaylistInfoAsync(playlist.ProviderPlaylistId)).NumberOfTracks);
        // Of the six tracks, only two come back, both from the release listed last in the order
        // above.
        var tracks = await api.BrowsePlaylistTracksAsync(playlist.ProviderPlaylistId, 4, 4);
        Assert.Equal(new[] { "Updraft", "Flow" }, tracks.Select(s => s.TrackName));
        Assert.Equal("Night & Day Sessions", tracks[0].ReleaseName);

        var velvet = await api.GetUserArtist(Music.VelvetHarbour);
        // PlaylistFilterType 0 is an artist filter keyed by UserArtistId. ChangePlaylist moves it
        // from the default playlist to the new one, taking that artist's nine tracks off the
        // default playlist.
        var artistFilter = new PlaylistFilter { PlaylistFilterType = 0, FKId = velvet.UserArtistId, ProviderArtistId = velvet.ProviderArtistId, DisplayName = velvet.Name };
        Assert.True(await api.ChangePlaylistAsync(new ChangePlaylistRequest { PlaylistFilter = artistFilter, CurrentPlaylist = defaultPlaylist, NewPlaylist = playlist }));
        Assert.Equal(playlist.PlaylistId, (await api.GetArtistPlaylistAsync(Music.VelvetHarbour)).PlaylistId);
        Assert.Equal(0, (await api.GetPlaylistInfoAsync(defaultPlaylist.ProviderPlaylistId)).NumberOfTracks);
        // With both followed artists now feeding the new playlist, every new release reports it as
        // its playlist.
        Assert.All(await api.GetUserNewReleaseListItemsNoPaging(new GetUserNewReleasesRequest()), a => Assert.Equal("House", a.PlaylistName));
        // ExcludeArtistIds leaves out the new playlist, which holds a filter for one of the listed
        // artists, so only the default playlist remains.
        Assert.Equal(defaultPlaylist.PlaylistId,
            Assert.Single(await api.GetPlaylistsAsync(new GetPlaylistsRequest { ExcludeArtistIds = new() { Music.SunMoon, Music.VelvetHarbour } })).PlaylistId);

        var filters = (await api.GetPlaylistAsync(playlist.PlaylistId)).Filters.ToList();
        Assert.Equal(2, filters.Count);
        // One filter is removed by object and the other by id. With both gone, all 15 tracks (nine
        // from one artist, six from the other) return to the default playlist.
        Assert.True(await api.DeletePlaylistFilterAsync(filters[0]));
        Assert.True(await api.DeletePlaylistFiltersAsync(playlist.PlaylistId, new() { filters[1].PlaylistFilterId }));
        Assert.Empty((await api.GetPlaylistAsync(playlist.PlaylistId)).Filters);
        Assert.Equal(15, (await api.GetPlaylistInfoAsync(defaultPlaylist.ProviderPlaylistId)).NumberOfTracks);
    }
}
