/*
 * Signs in fresh users and calls the API with ids, codes and terms the catalogue does not hold,
 * with blank terms, and with terms containing a slash or an ampersand. Lookups for an unknown item
 * come back null, and boolean calls come back false. A refused playlist filter still comes back as
 * a result with its flags set. Blank artist searches throw AppException instead.
 */
using rennozo.Models.Artists;
using rennozo.Models.Entities;
using rennozo.Models.Exceptions;
using Xunit;

namespace rennozo.Tests;

/// <summary>The library's own rules on the music calls: how it reads failures, and what it sends.</summary>
[Collection("StandIn")]
public class MusicRuleTests
{
    readonly StandInFixture _standIn;

    public MusicRuleTests(StandInFixture standIn) => _standIn = standIn;

    [Fact]
    public async Task NonSuccessAnswers_GiveNullOrFalse_AndFilterAnswersAreReadWhateverTheStatus()
    {
        var api = (await _standIn.SignInAsync()).Api;

        // 999, "unknown" and "XX" match nothing in the catalogue, and the one artist id used here
        // has not been followed, so each read fails and gives null.
        Assert.Null(await api.GetFullRelease(999));
        Assert.Null(await api.GetShareReleaseDetailsAsync("unknown"));
        Assert.Null(await api.GetUserArtist(Music.AdaFinch));
        Assert.Null(await api.AddArtist(new SearchArtist { ProviderArtistId = "unknown" }));
        Assert.Null(await api.GetFestivalsForCountry("XX"));
        Assert.Null(await api.GetUserLabelAsync(999));
        Assert.False(await api.ActivateArtists(new[] { Music.AdaFinch }));
        Assert.False(await api.DeletePlaylistAsync(999));

        var defaultPlaylist = Assert.Single(await api.GetPlaylistsAsync());
        // A genre filter on the default playlist is refused, yet the answer is still read into a
        // result with Success false and Error true rather than giving null.
        var refused = await api.AddPlaylistFiltersAsync(defaultPlaylist.PlaylistId, new() { new PlaylistFilter { PlaylistFilterType = 2, FKId = 1, DisplayName = "electronic" } });
        Assert.False(refused.Success);
        Assert.True(refused.Error);
    }

    [Fact]
    public async Task FailedArtistSearches_ThrowAppException()
    {
        var api = (await _standIn.SignInAsync()).Api;

        // A single space counts as a blank term, and both search calls throw rather than return
        // null.
        await Assert.ThrowsAsync<AppException>(() => api.SearchArtists(" "));
        await Assert.ThrowsAsync<AppException>(() => api.SearchUserArtistsAsync(" "));
    }

    [Fact]
    public async Task SearchTermsAndLabelNames_WithSlashOrAmpersand_ReachTheStandInWhole()
    {
        var session = await _standIn.SignInFollowingAsync(Music.SunMoon);
        var api = session.Api;

        // Left raw, a slash would split a URL path and an ampersand would end a query value, so
        // these pass only if each term reaches the server whole; "n/m" and "t & d" match inside
        // the names.
        Assert.Equal(Music.SunMoon, Assert.Single(await api.SearchArtists("Sun/Moon")).ProviderArtistId);
        Assert.Equal(Music.SunMoon, Assert.Single(await api.SearchUserArtistsAsync("sun/moon")).ProviderArtistId);
        Assert.Equal(3, (await api.GetLabelArtistsAsync("Night & Day Records")).Count());
        Assert.Equal(Music.SunMoon, Assert.Single(await api.SearchLabelArtistsAsync("n/m", "Night & Day Records")).ProviderArtistId);

        Assert.True(await api.AddUserLabelAsync(new UserLabel { Name = "Night & Day Records" }));
        Assert.Single(await api.GetMatchingUserLabelsAsync("Night & Day Records"));
        Assert.Single(await api.SearchUserLabelsAsync("t & d"));
    }
}
