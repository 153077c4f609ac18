/*
 * Tests following artists through a signed-in session's API client against the StandInFixture
 * catalogue, and the new-release, upcoming-release and full-artist views that result. The Music
 * helpers sign a user in, follow the given artists in the order passed, and read back new-release
 * titles without paging. Each test then checks state only through the API. Assertions on order and
 * counts depend on the catalogue's dates and on the calls made earlier in the same test.
 */
using rennozo.Models.Artists;
using rennozo.Models.Pagination;
using rennozo.Models.Releases;
using rennozo.Models.Requests;
using Xunit;

namespace rennozo.Tests;

/// <summary>Provider ids of the stand-in's catalogue (stubs/rennozo.Api/catalogue.json), and a signed-in user following some of them.</summary>
static class Music
{
    /// <summary>
    /// Provider artist ids from the catalogue; tests compare them with ProviderArtistId values the
    /// API returns, so each must match its catalogue entry exactly.
    /// </summary>
    public const string VelvetHarbour = "YK0fFWqcajQLE9WVxuXbrF", SunMoon = "ZmU3A6IIRgmKJSZUqQZNRf", KiteTheory = "2BvfxZAZqCSgWmSOYsg8cL",
        IronLanterns = "5m0P6xF716mGKPS5ZG6bOx", MaraQuell = "pMBtwLhfG4RHmhMQrtUmyE", DuskParade = "oiMn134SHamXkbPvJ5QNNt", AdaFinch = "34CCY1yYeHBEtT0A8fmVRr";

    /// <summary>
    /// Signs in, then follows each artist in the order given. The test fails at once if any
    /// AddArtist answers null, which the API does for an id it cannot find. The order matters to
    /// callers: the home stats list the most recently added artist first.
    /// </summary>
    public static async Task<Session> SignInFollowingAsync(this StandInFixture standIn, params string[] providerArtistIds)
    {
        var session = await standIn.SignInAsync();
        foreach (var providerArtistId in providerArtistIds)
        {
            Assert.NotNull(await session.Api.AddArtist(new SearchArtist { ProviderArtistId = providerArtistId }));
        }
        return session;
    }

    /// <summary>
    /// Reads every new release with a default request and no paging, keeping only the titles in the
    /// order the API returns them.
    /// </summary>
    public static async Task<List<string>> NewReleaseTitlesAsync(this Session session) =>
        (await session.Api.GetUserNewReleaseListItemsNoPaging(new GetUserNewReleasesRequest())).Select(s => s.Title).ToList();
}

/// <summary>
/// Classes in the StandIn collection share one fixture instance, and xUnit runs them one at a time
/// rather than in parallel.
/// </summary>
[Collection("StandIn")]
public class ArtistTests
{
    readonly StandInFixture _standIn;

    public ArtistTests(StandInFixture standIn) => _standIn = standIn;

    [Fact]
    public async Task AddArtist_FollowsIt_AndItsRecentReleasesBecomeNewReleases_PagedSearchedAndGrouped()
    {
        var session = await _standIn.SignInAsync();
        var api = session.Api;
        // The search matches on a fragment of the name; before any follow, the result is not
        // flagged as a user artist.
        var found = Assert.Single(await api.SearchArtists("harbour"));
        Assert.False(found.UserArtist);
        Assert.Equal(new[] { "indie rock", "folk" }, found.Genres.Select(s => s.Name));

        // The first follow adds the artist's four recent releases. Following again returns a count
        // of 0 and still leaves a single followed artist.
        Assert.Equal(4, (await api.AddArtist(found)).NewReleaseCount);
        Assert.Equal(0, (await api.AddArtist(found)).NewReleaseCount);

        var userArtist = Assert.Single(await api.GetActiveUserArtists());
        Assert.Equal(Music.VelvetHarbour, userArtist.ProviderArtistId);
        Assert.True(Assert.Single(await api.SearchArtists("harbour")).UserArtist);
        Assert.Equal(userArtist.UserArtistId, Assert.Single(await api.SearchUserArtistsAsync("velvet")).UserArtistId);
        Assert.Equal(userArtist.UserArtistId, (await api.GetUserArtist(Music.VelvetHarbour)).UserArtistId);
        // The paged and unpaged user-artist lists both apply the search term: one record for
        // velvet, and none for kite, which this user has not followed.
        Assert.Equal(1, (await api.GetUserArtistsAsync(new GetUserArtistsRequest { SearchTerm = "velvet" })).Paging.TotalNumberOfRecords);
        Assert.Empty(await api.GetUserArtistsNoPagingAsync(new GetUserArtistsRequest { SearchTerm = "kite" }));

        // Newest first: a remix single with Mara Quell a day ago, the album three days ago, a live album, and a single a month ago.
        Assert.Equal(new[] { "Long Way Round (Remixes)", "Salt and Signal", "Live at the Pier", "Harbour Lights" }, await session.NewReleaseTitlesAsync());
        // Page 2 with a size of 3 over four releases skips the first three and leaves only the
        // fourth; the page count is ceil(4 / 3) = 2.
        var page = await api.GetUserNewReleaseListItems(new GetUserNewReleasesRequest { PagingRequest = new PagingRequest { Page = 2, PageSize = 3 } });
        Assert.Equal("Harbour Lights", Assert.Single(page.Results).Title);
        Assert.Equal(2, page.Paging.TotalNumberOfPages);
        // ReleaseTypes narrows the list to the two albums and keeps them in the same relative
        // order.
        Assert.Equal(new[] { "Salt and Signal", "Live at the Pier" },
            (await api.GetUserNewReleaseListItemsNoPaging(new GetUserNewReleasesRequest { ReleaseTypes = new List<string> { "Album" } })).Select(s => s.Title));
        // The notification form of the list carries each release's playlist, here the default one.
        var notifications = await api.GetUserNewReleases(new GetUserNewReleasesRequest { TodayOnly = false });
        Assert.True(notifications.Results.First().Playlist.Default);

        Assert.Equal("Harbour Lights", Assert.Single(await api.SearchUserNewReleasesListItemsAsync(new SearchUserReleasesRequest { SearchTerm = "harbour lights" })).Title);
        // Search matches an artist credited on a release, not only its title. The term names the
        // remix single's second artist, and ReleaseId 4 is the release ReleaseTests loads with
        // GetFullRelease(4).
        Assert.Equal(4, Assert.Single(await api.SearchUserNewReleasesAsync(new SearchUserReleasesRequest { SearchTerm = "mara quell" })).ReleaseId);

        // With two-week periods the four releases fall into three groups; only the first has a
        // single counted, and the live album sits alone in the third.
        var groups = await api.GetGroupedUserNewReleases(new ReleasesListDateNavOption { DatePeriod = "Weeks", DatePeriodValue = 2 });
        Assert.Equal(3, groups.Count);
        Assert.Equal(new[] { 1, 0, 0 }, groups.Select(s => s.SingleCount));
        Assert.Equal("Live at the Pier", Assert.Single(groups[2].ReleaseNotifications).Release.Title);
    }

    [Fact]
    public async Task UpcomingReleases_ComeInReleaseDateOrder_OrByDateAdded()
    {
        // Follows two artists so that upcoming releases from both are listed: two from the first
        // artist and one from the second.
        var session = await _standIn.SignInFollowingAsync(Music.VelvetHarbour, Music.IronLanterns);

        // A paging request with no OrderBy sorts by release date; "DateAdded" gives a different
        // order over the same three groups.
        var byReleaseDate = await session.Api.GetUpcomingReleasesAsync(new GetUserUpcomingReleasesRequest { PagingRequest = new PagingRequest() });
        var byDateAdded = await session.Api.GetUpcomingReleasesAsync(new GetUserUpcomingReleasesRequest { PagingRequest = new PagingRequest { OrderBy = "DateAdded" } });

        Assert.Equal(new[] { "Anvil", "Lantern Bay", "Tidelines" }, byReleaseDate.Select(s => s.UpcomingReleaseGroup.Title));
        Assert.Equal(new[] { "Tidelines", "Anvil", "Lantern Bay" }, byDateAdded.Select(s => s.UpcomingReleaseGroup.Title));
        // The earliest release by date belongs to the second artist, so the list interleaves
        // artists instead of grouping by artist.
        Assert.Equal("The Iron Lanterns", byReleaseDate[0].UpcomingReleaseGroup.Artist.Name);
    }

    [Fact]
    public async Task FullArtist_HasTheUsersArtist_ItsPlaylist_RecentAndUpcomingReleases()
    {
        var session = await _standIn.SignInFollowingAsync(Music.VelvetHarbour);

        var full = await session.Api.GetFullArtistAsync(Music.VelvetHarbour);
        // A followed artist comes back with a positive UserArtistId and AddedByUser set, and its
        // playlist is the default one.
        Assert.True(full.Artist.UserArtistId > 0);
        Assert.True(full.Artist.AddedByUser);
        Assert.True(full.Playlist.Default);
        // The image inside the full artist matches what the separate image call returns for the
        // same id.
        Assert.Equal(full.Image.Url, (await session.Api.GetArtistImage(Music.VelvetHarbour)).Url);
        Assert.Equal(4, full.RecentReleases.Count);
        Assert.Equal(new[] { "Lantern Bay", "Tidelines" }, full.UpcomingReleases.Select(s => s.UpcomingReleaseGroup.Title));

        // An artist this user does not follow still loads, but with UserArtistId 0 and no recent
        // releases.
        var notFollowed = await session.Api.GetFullArtistAsync(Music.AdaFinch);
        Assert.Equal(0, notFollowed.Artist.UserArtistId);
        Assert.Empty(notFollowed.RecentReleases);
    }

    [Fact]
    public async Task DeactivatedArtists_LeaveTheNewReleases_UntilReactivated_OrDeleted()
    {
        var session = await _standIn.SignInFollowingAsync(Music.VelvetHarbour, Music.AdaFinch);
        var api = session.Api;
        var velvet = await api.GetUserArtist(Music.VelvetHarbour);

        // DeactivateArtists takes either a request holding user-artist objects, as here, or
        // provider ids, as used further down; both forms return true on success.
        Assert.True(await api.DeactivateArtists(new DeleteArtistsRequest { Artists = new() { velvet } }));
        Assert.Equal(Music.VelvetHarbour, Assert.Single(await api.GetInactiveUserArtists()).ProviderArtistId);
        Assert.Equal(Music.AdaFinch, Assert.Single(await api.GetActiveUserArtists()).ProviderArtistId);
        // With the first artist inactive, only the other artist's single release is left among the
        // new releases, although the artist is still followed as inactive.
        Assert.Equal(new[] { "Hedgerow" }, await session.NewReleaseTitlesAsync());

        Assert.True(await api.ActivateArtists(new[] { Music.VelvetHarbour }));
        Assert.Empty(await api.GetInactiveUserArtists());
        // Reactivating brings all five back: the first artist's four plus the other artist's one.
        Assert.Equal(5, (await session.NewReleaseTitlesAsync()).Count);

        Assert.True(await api.DeactivateArtists(new[] { Music.AdaFinch }));
        // Deleting unfollowed artists with InactiveArtists set removes the one just deactivated,
        // leaving an artist total of 1.
        Assert.True(await api.DeleteUnfollowedArtists(new DeleteUnfollowedArtistsRequest { InactiveArtists = true }));
        Assert.Empty(await api.GetInactiveUserArtists());
        Assert.Equal(1, (await api.GetUserAccountDataNoArtistsAsync()).ArtistTotal);
    }
}
