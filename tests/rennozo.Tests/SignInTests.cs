/*
 * Signs in through the StandInFixture and checks the session it returns: its user, its claims
 * identity, and an access token the fixture's token service can validate. Signing in again with
 * the same name returns the same user. A plain HTTP request checks the register form served when
 * no name is given.
 */
using System.Security.Claims;
using rennozo.Models.Artists;
using Xunit;

namespace rennozo.Tests;

[Collection("StandIn")]
public class SignInTests
{
    readonly StandInFixture _standIn;

    public SignInTests(StandInFixture standIn) => _standIn = standIn;

    [Fact]
    public async Task SignIn_GivesAnApiToken_WhoseClaimsKeepTheGatesClosed()
    {
        var session = await _standIn.SignInAsync();

        // The session's RequestEmail is a lower-case string, while the claims hold booleans as
        // "True" and "False".
        Assert.Equal("true", session.RequestEmail);
        Assert.NotNull(session.User);
        Assert.Equal(session.User.UserName, session.Identity.FindFirst(ClaimTypes.Name).Value);
        Assert.Equal("False", session.Identity.FindFirst("Subscribed").Value);
        Assert.Equal("False", session.Identity.FindFirst("OnFreeTrial").Value);
        Assert.Equal("True", session.Identity.FindFirst("FreeTrialEnded").Value);
        Assert.Equal("True", session.Identity.FindFirst("RequestEmail").Value);
    }

    [Fact]
    public async Task SigningInAgainByName_GivesTheSameUserAndTheirArtists_AndANewNameANewUser()
    {
        var first = await _standIn.SignInAsync("returning-listener");
        await first.Api.AddArtist(new SearchArtist { ProviderArtistId = Music.VelvetHarbour });

        var again = await _standIn.SignInAsync("returning-listener");
        var other = await _standIn.SignInAsync("another-listener");

        // Reads the user id from the NameIdentifier claim inside the validated access token, not
        // from the session's own identity.
        string userId(Session session) => _standIn.Tokens.ValidateAccessToken(session.Identity.FindFirst("AccessToken").Value).FindFirst(ClaimTypes.NameIdentifier).Value;
        Assert.Equal(userId(first), userId(again));
        Assert.Equal(Music.VelvetHarbour, Assert.Single(await again.Api.GetActiveUserArtists()).ProviderArtistId);
        Assert.NotEqual(userId(first), userId(other));
        Assert.Empty(await other.Api.GetActiveUserArtists());
    }

    [Fact]
    public async Task SignUp_WithoutAName_AsksForItInAFormThatKeepsTheRedirect()
    {
        using var http = new HttpClient { BaseAddress = new Uri(_standIn.BaseAddress) };

        // Without a username, the server answers with an HTML form rather than signing up, and
        // keeps the redirect URI in it as a field.
        var form = await http.GetStringAsync("api/Account/Register?provider=Spotify&redirecturi=rennozo://login/authenticated");

        Assert.Contains("<input name=\"username\"", form);
        Assert.Contains("name=\"redirecturi\" value=\"rennozo://login/authenticated\"", form);
    }
}
