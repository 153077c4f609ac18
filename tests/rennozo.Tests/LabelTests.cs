/*
 * Takes one label search through its life: adding it, matching names, excluding artists from it,
 * switching to a partial match, and deleting it. New-release titles are read after each step. A
 * label search adds that label's releases to the user's new releases, minus those of any artist
 * excluded from it.
 */
using rennozo.Models.Artists;
using rennozo.Models.Entities;
using Xunit;

namespace rennozo.Tests;

[Collection("StandIn")]
public class LabelTests
{
    readonly StandInFixture _standIn;

    public LabelTests(StandInFixture standIn) => _standIn = standIn;

    [Fact]
    public async Task LabelSearch_BringsInTheLabelsReleases_LessExcludedArtists_UntilUpdatedOrDeleted()
    {
        var session = await _standIn.SignInAsync();
        var api = session.Api;

        // NameMatchType 0 matches the whole name regardless of case. A second add differing only
        // in case is refused, the upper-case name matches, and a prefix does not.
        Assert.True(await api.AddUserLabelAsync(new UserLabel { Name = "Foundry Music", NameMatchType = 0 }));
        Assert.False(await api.AddUserLabelAsync(new UserLabel { Name = "foundry music", NameMatchType = 0 }));
        var label = Assert.Single(await api.GetUserLabelsAsync());
        Assert.Equal(label.UserLabelId, Assert.Single(await api.SearchUserLabelsAsync("found")).UserLabelId);
        Assert.Single(await api.GetMatchingUserLabelsAsync("FOUNDRY MUSIC"));
        Assert.Empty(await api.GetMatchingUserLabelsAsync("Foundry"));
        Assert.Equal(new[] { "Forge", "Streetlight Hymns" }, await session.NewReleaseTitlesAsync());

        Assert.Equal(new[] { "The Iron Lanterns", "Dusk Parade" }, (await api.GetLabelArtistsAsync(label.Name)).Select(s => s.Name));
        var dusk = Assert.Single(await api.SearchLabelArtistsAsync("dusk", label.Name));
        // Excluding one label artist drops that artist's release from the new releases; deleting
        // the exclusion brings both titles back.
        Assert.True(await api.ExcludeArtistFromUserLabelAsync(label.UserLabelId, dusk));
        Assert.Equal("Dusk Parade", Assert.Single((await api.GetUserLabelAsync(label.UserLabelId)).ExcludeArtists).Name);
        Assert.Equal(new[] { "Forge" }, await session.NewReleaseTitlesAsync());
        Assert.True(await api.DeleteExcludedArtistFromUserLabelAsync(label.UserLabelId, dusk));
        Assert.Equal(2, (await session.NewReleaseTitlesAsync()).Count);

        var artists = (await api.GetLabelArtistsAsync(label.Name)).ToList();
        // The plural calls exclude and restore a whole list of artists in one call; with all of
        // them excluded, no label release remains.
        Assert.True(await api.ExcludeArtistsFromUserLabelAsync(label.UserLabelId, artists));
        Assert.Empty(await session.NewReleaseTitlesAsync());
        Assert.True(await api.DeleteExcludedArtistsFromUserLabelAsync(label.UserLabelId, artists));
        Assert.Empty((await api.GetUserLabelAsync(label.UserLabelId)).ExcludeArtists);

        // A partial match takes in every label whose name holds it.
        label.Name = "night";
        label.NameMatchType = 1;
        // The update saves the changed name and match type on the same label id, and the new
        // name's releases replace those of the old name.
        Assert.True(await api.UpdateUserLabelAsync(label));
        Assert.Equal(new[] { "Crosswind", "Equinox", "Updraft", "Night & Day Sessions" }, await session.NewReleaseTitlesAsync());
        Assert.Equal(3, (await api.GetLabelArtistsAsync("night")).Count());
        var fromReleases = Assert.Single(await api.GetLabelsFromReleasesAsync());
        Assert.Equal("Night & Day Records", fromReleases.Name);
        Assert.Equal(new[] { "Kite Theory", "Low Tide Collective", "Sun/Moon" }, fromReleases.Artists.Select(s => s.Name));

        Assert.True(await api.DeleteUserLabelAsync(label));
        Assert.Empty(await api.GetUserLabelsAsync());
        Assert.Empty(await session.NewReleaseTitlesAsync());
        // A second delete of the same label returns false, since the label no longer exists.
        Assert.False(await api.DeleteUserLabelAsync(label));
    }
}
