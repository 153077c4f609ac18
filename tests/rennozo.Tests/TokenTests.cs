using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.DependencyInjection;
using rennozo.Models.Entities;
using rennozo.Models.Exceptions;
using rennozo.Models.Helpers;
using welviTec.Core.Services;
using Xunit;

namespace rennozo.Tests;

[Collection("StandIn")]
public class TokenTests
{
    readonly StandInFixture _standIn;

    public TokenTests(StandInFixture standIn) => _standIn = standIn;

    /// <summary>
    /// Gives null rather than throwing when the identity has no claim of that type.
    /// </summary>
    static string Claim(Session session, string type) => session.Identity.FindFirst(type)?.Value;

    [Fact]
    public async Task Refresh_WithRotation_SetsTheClaimsAndRefusesTheOldRefreshToken()
    {
        var session = await _standIn.SignInAsync();
        var oldRefreshToken = Claim(session, "RefreshToken");

        // true asks for rotation, so a new refresh token replaces the old one.
        var accessToken = await session.Auth.GetNewUserAccessTokenAsync(true);

        Assert.Equal(accessToken, Claim(session, "AccessToken"));
        Assert.NotEqual(oldRefreshToken, Claim(session, "RefreshToken"));
        // The rotated refresh token is cached under the user name plus "-refreshtoken".
        Assert.Equal(Claim(session, "RefreshToken"), session.Cache.Get(session.User.UserName + "-refreshtoken"));
        await Assert.ThrowsAsync<AppException>(() => session.Auth.GetAPITokenFromRefreshToken(oldRefreshToken, false));
    }

    [Fact]
    public async Task Refresh_WithoutRotation_CachesTheAccessTokenAndKeepsTheRefreshToken()
    {
        var session = await _standIn.SignInAsync();
        var refreshToken = Claim(session, "RefreshToken");

        var accessToken = await session.Auth.GetNewUserAccessTokenAsync(false);

        // Without rotation only the access token is cached, under the user name plus
        // "-accesstoken".
        Assert.Equal(accessToken, session.Cache.Get(session.User.UserName + "-accesstoken"));
        Assert.Equal(refreshToken, Claim(session, "RefreshToken"));
        Assert.Equal(refreshToken, session.User.RefreshToken);
        Assert.NotNull(await session.Auth.GetAPITokenFromRefreshToken(refreshToken, false));
    }

    [Fact]
    public async Task AServiceMadeWithoutTheCache_TakesItFromTheAppsServices_ForTheCachedAccessToken()
    {
        var session = await _standIn.SignInAsync();
        var accessToken = await session.Auth.GetNewUserAccessTokenAsync(false);
        // The service built below is given no cache, so ServiceHelper's provider is the only place
        // it can find session.Cache.
        ServiceHelper.Initialize(new ServiceCollection().AddSingleton(session.Cache).BuildServiceProvider());
        var accessor = new SessionContextAccessor { HttpContext = new DefaultHttpContext { User = new ClaimsPrincipal(session.Identity) } };

        var auth = new AuthService(new HttpClient(), accessor, new JwtSecurityTokenHandler(), _standIn.Configuration);

        Assert.Equal(accessToken, await auth.GetUserAccessToken());
    }

    /// <summary>Caches an access token of the user that expired half a second before it was made.</summary>
    string ExpireAccessToken(Session session)
    {
        // Tokens is shared across the collection, so the lifetime is saved here and restored in
        // the finally block, which stops later tests from getting expired tokens.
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
        // Set returns the stored value, so the caller gets the expired token back for comparison.
        return session.Cache.Set(session.User.UserName + "-accesstoken", expired);
    }

    [Fact]
    public async Task ExpiredAccessToken_IsRenewedOnceThroughTheRefreshToken_AndTheCallSucceeds()
    {
        var session = await _standIn.SignInAsync();
        var expired = ExpireAccessToken(session);

        // The cached token has expired, so this call only succeeds once the service has renewed it
        // through the refresh token.
        var account = await session.Api.GetUserAccount();

        Assert.NotNull(account);
        Assert.NotEqual(expired, await session.Auth.GetUserAccessToken());
    }

    [Fact]
    public async Task ExpiredAccessToken_OnACallWithABody_IsRenewed_AndTheBodyIsSentAgain()
    {
        var session = await _standIn.SignInAsync();
        ExpireAccessToken(session);

        // A non-null result with an expired token shows the request was sent again after the
        // renewal.
        Assert.NotNull(await session.Api.UpdateUserConfig(new UserConfig { TimeZone = "UTC" }));

        // Reading the config back shows that the resent request carried the body.
        Assert.Equal("UTC", (await session.Api.GetUserConfig()).TimeZone);
    }

    [Fact]
    public async Task UnknownSignInOrRefreshToken_GivesNullOrThrows()
    {
        var session = await _standIn.SignInAsync();

        // An unknown sign-in token gives null, but an unknown refresh token throws AppException.
        Assert.Null(await session.Auth.GetAPIToken("not-a-sign-in-token"));
        await Assert.ThrowsAsync<AppException>(() => session.Auth.GetAPITokenFromRefreshToken("not-a-refresh-token", true));
    }
}
