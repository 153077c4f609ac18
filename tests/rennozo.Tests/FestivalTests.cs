/*
 * Follows two artists, then checks the festival lookups by country and the user's festival chart.
 * In the chart, the festival both followed artists play comes before the one only one of them
 * plays.
 */
using Xunit;

namespace rennozo.Tests;

[Collection("StandIn")]
public class FestivalTests
{
    readonly StandInFixture _standIn;

    public FestivalTests(StandInFixture standIn) => _standIn = standIn;

    [Fact]
    public async Task Festivals_OfACountry_AndTheChartOfTheUsersArtists()
    {
        var session = await _standIn.SignInFollowingAsync(Music.VelvetHarbour, Music.DuskParade);
        var api = session.Api;

        Assert.Equal(4, (await api.GetFestivalCountries()).Count());
        // The country code is passed in lower case; MusicRuleTests shows that an unknown code
        // returns null.
        Assert.Equal(new[] { "Harbourside Festival", "Northern Lights Weekender" }, (await api.GetFestivalsForCountry("gb")).Select(s => s.Name));

        // Both artists play Harbourside, Dusk Parade alone headlines Waldbühne Nights.
        var chart = (await api.GetUserFestivalChart()).ToList();
        Assert.Equal(new[] { "Harbourside Festival", "Waldbühne Nights" }, chart.Select(s => s.Festival.Name));
        Assert.Equal(2, chart[0].ArtistCount);
        // OtherArtists names only artists the user does not follow; neither followed artist
        // appears in it.
        Assert.Equal(new[] { "The Iron Lanterns", "Ada Finch" }, chart[0].OtherArtists.Select(s => s.Name));
        Assert.Equal(new[] { "The Iron Lanterns", "Low Tide Collective" }, (await api.GetFestivalOtherArtists(chart[1].Festival.FestivalId)).Select(s => s.Name));
    }
}
