using Microsoft.Extensions.Caching.Memory;
using rennozo.Models.Exceptions;
using Xunit;

namespace rennozo.Tests;

[Collection("StandIn")]
public class TokenTests
{
    readonly StandInFixture _standIn;

    public TokenTests(StandInFixture standIn) => _standIn = standIn;

    static string Claim(Session session, string type) => session.Identity.FindFirst(type)?.Value;

    [Fact]
    public async Task Refresh_WithRotation_SetsTheClaimsAndRefusesTheOldRefreshToken()
    {
        var session = await _standIn.SignInAsync();
        var oldRefreshToken = Claim(session, "RefreshToken");

        var accessToken = await session.Auth.GetNewUserAccessTokenAsync(true);

        Assert.Equal(accessToken, Claim(session, "AccessToken"));
        Assert.NotEqual(oldRefreshToken, Claim(session, "RefreshToken"));
        Assert.Equal(Claim(session, "RefreshToken"), session.Cache.Get(session.User.UserName + "-refreshtoken"));
        await Assert.ThrowsAsync<AppException>(() => session.Auth.GetAPITokenFromRefreshToken(oldRefreshToken, false));
    }

    [Fact]
    public async Task Refresh_WithoutRotation_CachesTheAccessTokenAndKeepsTheRefreshToken()
    {
        var session = await _standIn.SignInAsync();
        var refreshToken = Claim(session, "RefreshToken");

        var accessToken = await session.Auth.GetNewUserAccessTokenAsync(false);

        Assert.Equal(accessToken, await session.Auth.GetUserAccessToken());
        Assert.Equal(refreshToken, Claim(session, "RefreshToken"));
        Assert.Equal(refreshToken, session.User.RefreshToken);
        Assert.NotNull(await session.Auth.GetAPITokenFromRefreshToken(refreshToken, false));
    }

    [Fact]
    public async Task ExpiredAccessToken_IsRenewedOnceThroughTheRefreshToken_AndTheCallSucceeds()
    {
        var session = await _standIn.SignInAsync();
        var lifetime = _standIn.Tokens.AccessTokenLifetime;
        string expired;
        try
        {
            // Expires half a second before it is made.
            _standIn.Tokens.AccessTokenLifetime = TimeSpan.FromSeconds(-0.5);
            expired = _standIn.Tokens.CreateApiToken(session.User, false).AccessToken;
        }
        finally
        {
            _standIn.Tokens.AccessTokenLifetime = lifetime;
        }
        session.Cache.Set(session.User.UserName + "-accesstoken", expired);

        var account = await session.Api.GetUserAccount();

        Assert.NotNull(account);
        Assert.NotEqual(expired, await session.Auth.GetUserAccessToken());
    }

    [Fact]
    public async Task UnknownSignInOrRefreshToken_GivesNullOrThrows()
    {
        var session = await _standIn.SignInAsync();

        Assert.Null(await session.Auth.GetAPIToken("not-a-sign-in-token"));
        await Assert.ThrowsAsync<AppException>(() => session.Auth.GetAPITokenFromRefreshToken("not-a-refresh-token", true));
    }
}
