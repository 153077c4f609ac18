/*
 * Tests the full release views and the repeat-track check for a user following one artist. It then
 * tests the home stats and account data for a user following two artists and one label. The orders
 * asserted here follow the catalogue's dates and the order in which SignInFollowingAsync adds
 * artists.
 */
using rennozo.Models.Entities;
using rennozo.Models.Requests;
using Xunit;

namespace rennozo.Tests;

[Collection("StandIn")]
public class ReleaseTests
{
    readonly StandInFixture _standIn;

    public ReleaseTests(StandInFixture standIn) => _standIn = standIn;

    [Fact]
    public async Task FullRelease_HasItsArtistsAndTracks_AndTheRepeatCheckMarksEarlierTracks()
    {
        var session = await _standIn.SignInFollowingAsync(Music.VelvetHarbour);
        var api = session.Api;

        // Release 4 is the remix single credited to two artists. Release.Artist joins their names
        // with a comma, and only the followed artist has a UserArtistId.
        var remixes = await api.GetFullRelease(4);
        Assert.Equal("Velvet Harbour, Mara Quell", remixes.Release.Artist);
        Assert.Equal(new[] { true, false }, remixes.Artists.Select(s => s.UserArtistId > 0));
        Assert.NotNull(await api.GetReleaseDetailsAsync(4));

        // The share lookup takes a share code rather than an id. It returns the album's artist
        // with UserArtistId 0 even though this user follows that artist.
        var album = await api.GetShareReleaseDetailsAsync("Qk67NySMruPzFUYk70sJaN");
        Assert.Equal("Salt and Signal", album.Release.Title);
        Assert.Equal(0, Assert.Single(album.Artists).UserArtistId);
        Assert.Equal(new[] { 1, 2, 3, 4 }, album.Tracks.Select(s => s.TrackNumber));

        // Harbour Lights came out as a single a month ago, Paper Boats on an album last year.
        var tracks = await api.CheckTracksForRepeatsAsync(new CheckTracksRequest { FullRelease = album });
        Assert.Equal(new[] { "Harbour Lights", "Paper Boats" }, tracks.Where(w => w.Repeat).Select(s => s.Name));
        // IgnoreRepeatSingleTracks stops a track counting as a repeat when its earlier release was
        // a single, leaving only the album track.
        tracks = await api.CheckTracksForRepeatsAsync(new CheckTracksRequest { FullRelease = album, IgnoreRepeatSingleTracks = true });
        Assert.Equal(new[] { "Paper Boats" }, tracks.Where(w => w.Repeat).Select(s => s.Name));
    }

    [Fact]
    public async Task HomeStats_AndAccountData_FollowTheUsersArtistsLabelsAndPlaylists()
    {
        var session = await _standIn.SignInFollowingAsync(Music.VelvetHarbour, Music.AdaFinch);
        var api = session.Api;
        Assert.True(await api.AddUserLabelAsync(new UserLabel { Name = "Foundry Music" }));

        var stats = await api.GetUserStats();
        // The latest list mixes the followed artists' releases with the label's, here its Forge
        // release in fourth place.
        Assert.Equal(new[] { "Long Way Round (Remixes)", "Salt and Signal", "Hedgerow", "Forge" }, stats.LatestReleaseListItems.Take(4).Select(s => s.Title));
        Assert.Equal(new[] { "Lantern Bay", "Blackthorn", "Tidelines" }, stats.UpcomingReleases.Select(s => s.UpcomingReleaseGroup.Title));
        // Upcoming releases run in release date order, while the latest upcoming notifications
        // come in the reverse order for these three.
        Assert.Equal(new[] { "Tidelines", "Blackthorn", "Lantern Bay" }, stats.LatestUpcomingReleaseNotifications.Select(s => s.UpcomingReleaseGroup.Title));
        // The artist added last by SignInFollowingAsync comes first.
        Assert.Equal(new[] { Music.AdaFinch, Music.VelvetHarbour }, stats.LatestArtistsAdded.Select(s => s.ProviderArtistId));

        var accountData = await api.GetUserAccountDataAsync();
        Assert.Equal(2, accountData.ArtistTotal);
        Assert.Equal(2, accountData.LatestArtists.Count);
        Assert.Equal("Foundry Music", Assert.Single(accountData.LabelSearches).Name);
        Assert.True(Assert.Single(accountData.Playlists).Default);
        // The no-artists variant leaves LatestArtists null rather than empty.
        Assert.Null((await api.GetUserAccountDataNoArtistsAsync()).LatestArtists);
    }
}
