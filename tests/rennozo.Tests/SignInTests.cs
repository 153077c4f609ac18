using System.Security.Claims;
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

        Assert.Equal("true", session.RequestEmail);
        Assert.NotNull(session.User);
        Assert.Equal(session.User.UserName, session.Identity.FindFirst(ClaimTypes.Name).Value);
        Assert.Equal("False", session.Identity.FindFirst("Subscribed").Value);
        Assert.Equal("False", session.Identity.FindFirst("OnFreeTrial").Value);
        Assert.Equal("True", session.Identity.FindFirst("FreeTrialEnded").Value);
        Assert.Equal("True", session.Identity.FindFirst("RequestEmail").Value);
    }
}
