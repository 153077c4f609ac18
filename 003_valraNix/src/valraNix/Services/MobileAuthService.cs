/*
 * Manages the signed-in session of a mobile client. It obtains an API token pair through the base
 * AuthService, keeps it as JSON in the platform's SecureStorage under the key "apitoken", and
 * checks the access token's JWT signature. It then copies the token's claims into the shared
 * AuthenticatedUser object. Login and refresh paths also pass the user's NameIdentifier to
 * OneSignal, so push notifications are tied to that account. Logout clears both the stored JSON
 * and the in-memory user.
 */
using rennozo.Models.Authentication;
using rennozo.Models.Exceptions;
using rennozo.Models.Helpers;
using welviTec.Core.Services;
using valraNix.Models;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using OneSignalSDK.DotNet;
using System;
using System.Globalization;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Text;
using System.Threading.Tasks;

namespace valraNix.Services;

/// <summary>
/// Keeps its own references to the handler and configuration that it also passes to the base class,
/// because CreateAuthenticatedUserAsync needs them to validate tokens.
/// </summary>
public class MobileAuthService: AuthService
{
    readonly JwtSecurityTokenHandler _tokenHandler;
    readonly IConfiguration _configuration;

    /// <summary>
    /// The shared session state: null until a login, refresh or other call runs
    /// CreateAuthenticatedUserAsync, and reset to null by Logout.
    /// </summary>
    public AuthenticatedUser? AuthenticatedUser { get; set; }

    public MobileAuthService(JwtSecurityTokenHandler tokenHandler, IConfiguration configuration) : base(tokenHandler, configuration)
    {
        _tokenHandler = tokenHandler;
        _configuration= configuration;
    }

    public override async Task<string> GetUserAccessToken()
    {
        // Returns the cached access token without refreshing it, so the caller must already be
        // logged in or this dereference fails.
        return AuthenticatedUser!.ApiToken.AccessToken;
    }

    /// <summary>
    /// Refreshes the session from the stored refresh token. It rebuilds the user from the new token
    /// before storing that token, so a token that fails validation is never saved. It returns only
    /// the new access token.
    /// </summary>
    public override async Task<string?> GetNewUserAccessTokenAsync(bool rotateRefreshTokenAndSetClaims)
    {
        if (string.IsNullOrEmpty(AuthenticatedUser!.ApiToken.RefreshToken))
            throw new AppApiAuthenticationException("Unable to retrieve refresh token");

        try
        {
            // The flag goes to the base-class refresh call unchanged; GetNewAPITokenAsync below
            // always passes true instead.
            var apiToken = await GetAPITokenFromRefreshToken(AuthenticatedUser.ApiToken.RefreshToken, rotateRefreshTokenAndSetClaims);

            // create new AuthenticatedUser
            var userId = await CreateAuthenticatedUserAsync(apiToken);

            // store API token
            await StoreAPITokenAsync(apiToken);

            // update OneSignal
            if (!string.IsNullOrEmpty(userId))
                OneSignal.Login(userId);

            return apiToken.AccessToken;
        }
        catch (Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// Same refresh sequence as GetNewUserAccessTokenAsync, always with rotation, but it returns
    /// the whole token pair and does not notify OneSignal.
    /// </summary>
    public async Task<APIToken?> GetNewAPITokenAsync()
    {
        if (string.IsNullOrEmpty(AuthenticatedUser!.ApiToken.RefreshToken))
            throw new AppApiAuthenticationException("Unable to retrieve refresh token");

        try
        {
            var apiToken = await GetAPITokenFromRefreshToken(AuthenticatedUser.ApiToken.RefreshToken, true);

            // create new AuthenticatedUser
            await CreateAuthenticatedUserAsync(apiToken);

            // store API token
            await StoreAPITokenAsync(apiToken);

            return apiToken;
        }
        catch (Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// Reads the persisted token pair and returns null both when nothing is stored and when the
    /// stored JSON cannot be deserialized, so callers cannot tell those two cases apart.
    /// </summary>
    public async Task<APIToken?> GetAPITokenAsync()
    {
        var json = await SecureStorage.Default.GetAsync("apitoken");

        if (string.IsNullOrEmpty(json))
            return null;

        try
        {
            return JsonConvert.DeserializeObject<APIToken>(json)!;
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Overwrites any earlier pair under the same key, so only the latest token is kept.
    /// </summary>
    public async Task StoreAPITokenAsync(APIToken apiToken)
    {
        var json = JsonConvert.SerializeObject(apiToken);
        await SecureStorage.Default.SetAsync("apitoken", json);
    }

    /// <summary>
    /// Exchanges a sign-in token for an API token pair. Unlike the refresh methods, it stores the
    /// token before validating it. Any exception from these steps reaches the caller as
    /// AppApiAuthenticationException("Login failed").
    /// </summary>
    public async Task LoginAsync(string signInToken)
    {
        try
        {
            var apiToken = await GetAPIToken(signInToken);

            // store API token
            await StoreAPITokenAsync(apiToken);

            // create new AuthenticatedUser
            var userId = await CreateAuthenticatedUserAsync(apiToken);

            // update OneSignal
            if (!string.IsNullOrEmpty(userId))
                OneSignal.Login(userId);
        }
        catch (Exception ex)
        {
            throw new AppApiAuthenticationException("Login failed");
        }
    }

    /// <summary>
    /// Restores a session from a refresh token supplied by the caller rather than from
    /// AuthenticatedUser, which may still be null at this point.
    /// </summary>
    public async Task LoginFromRefreshTokenAsync(string refreshToken)
    {
        try
        {
            var apiToken = await GetAPITokenFromRefreshToken(refreshToken, true);

            // store API token
            await StoreAPITokenAsync(apiToken);

            // create new AuthenticatedUser
            var userId = await CreateAuthenticatedUserAsync(apiToken);

            // update OneSignal
            if (!string.IsNullOrEmpty(userId))
                OneSignal.Login(userId);
        }
        catch (Exception ex)
        {
            throw new AppApiAuthenticationException("Login failed");
        }
    }

    /// <summary>
    /// Synchronous; it does not touch OneSignal or call the server.
    /// </summary>
    public void Logout()
    {
        // remove API token
        SecureStorage.Default.Remove("apitoken");

        // remove AuthenticatedUser
        AuthenticatedUser = null;
    }

    /// <summary>
    /// Validates the access token and maps its claims onto AuthenticatedUser. It returns the
    /// NameIdentifier claim, or an empty string when that lookup throws, and callers skip
    /// OneSignal.Login in that case.
    /// </summary>
    public async Task<string?> CreateAuthenticatedUserAsync(APIToken apiToken)
    {
        // get the JWT describing the api access token
        var key = Encoding.ASCII.GetBytes(_configuration["JWT:Secret"]);

        JwtSecurityToken? validatedToken = new JwtSecurityToken();

        try
        {
            // Only the signature and lifetime are checked, not issuer or audience. A zero
            // ClockSkew rejects a token from the exact second it expires, with no grace period.
            _tokenHandler.ValidateToken(apiToken.AccessToken, new TokenValidationParameters
            {
                ValidateIssuerSigningKey = true,
                IssuerSigningKey = new SymmetricSecurityKey(key),
                ValidateIssuer = false,
                ValidateAudience = false,
                ClockSkew = TimeSpan.Zero
            }, out SecurityToken token);

            validatedToken = (JwtSecurityToken)token;
        }
        catch (SecurityTokenNotYetValidException)
        {
            throw;
        }
        catch (SecurityTokenValidationException)
        {
            throw;
        }

        // get the username
        var username = validatedToken!.Claims.FirstOrDefault(x => x.Type == ClaimTypes.Name).Value;

        string? subscriptionExpiryDate = validatedToken.Claims.FirstOrDefault(x => x.Type == "SubscriptionExpiryDate")?.Value;
        string? freeTrialEndDate = validatedToken.Claims.FirstOrDefault(x => x.Type == "FreeTrialEndDate")?.Value;

        // Convert claims to user info for subscriptions app
        if (AuthenticatedUser == null)
            AuthenticatedUser = new AuthenticatedUser();

        AuthenticatedUser.ApiToken = apiToken;
        AuthenticatedUser.Username = username;

        // Each boolean claim follows this pattern: "True" or "true" gives true, while an
        // unparseable text such as "yes" falls back to false.
        if (Boolean.TryParse(validatedToken.Claims.FirstOrDefault(x => x.Type == "SetUpInProgress").Value, out var setUpInProgress))
            AuthenticatedUser.SetUpInProgress = setUpInProgress;
        else
            AuthenticatedUser.SetUpInProgress = false;

        if (Boolean.TryParse(validatedToken.Claims.FirstOrDefault(x => x.Type == "V1User").Value, out var v1User))
            AuthenticatedUser.V1User = v1User;
        else
            AuthenticatedUser.V1User = false;

        if (Boolean.TryParse(validatedToken.Claims.FirstOrDefault(x => x.Type == "OnFreeTrial").Value, out var onFreeTrial))
            AuthenticatedUser.OnFreeTrial = onFreeTrial;
        else
            AuthenticatedUser.OnFreeTrial = false;

        // If the date claim is absent or does not match DateToStringHelper.DateStringFormat,
        // FreeTrialEndDate keeps whatever value it had before.
        if (!string.IsNullOrEmpty(freeTrialEndDate))
        {
            if (DateTime.TryParseExact(freeTrialEndDate, DateToStringHelper.DateStringFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsedFreeTrialEndDate))
            {
                // SpecifyKind only labels the parsed value as UTC without shifting it, so "12:00"
                // stays 12:00 UTC.
                parsedFreeTrialEndDate = DateTime.SpecifyKind(parsedFreeTrialEndDate, DateTimeKind.Utc);

                AuthenticatedUser.FreeTrialEndDate = parsedFreeTrialEndDate;
            }
        }

        if (Boolean.TryParse(validatedToken.Claims.FirstOrDefault(x => x.Type == "FreeTrialEnded").Value, out var freeTrialEnded))
            AuthenticatedUser.FreeTrialEnded = freeTrialEnded;
        else
            AuthenticatedUser.FreeTrialEnded = false;

        if (Boolean.TryParse(validatedToken.Claims.FirstOrDefault(x => x.Type == "HasSubscribed").Value, out var hasSubscribed))
            AuthenticatedUser.HasSubscribed = hasSubscribed;
        else
            AuthenticatedUser.HasSubscribed = false;

        if (Boolean.TryParse(validatedToken.Claims.FirstOrDefault(x => x.Type == "Subscribed").Value, out var subscribed))
            AuthenticatedUser.Subscribed = subscribed;
        else
            AuthenticatedUser.Subscribed = false;

        // Copied as raw claim text with no parsing.
        AuthenticatedUser.SubscriptionStatus = validatedToken.Claims.FirstOrDefault(x => x.Type == "SubscriptionStatus").Value;

        // Same rule as the trial date: a missing or malformed expiry leaves the earlier
        // SubscriptionExpiryDate in place.
        if (!string.IsNullOrEmpty(subscriptionExpiryDate))
        {
            if (DateTime.TryParseExact(subscriptionExpiryDate, DateToStringHelper.DateStringFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsedExpiryDate))
            {
                parsedExpiryDate = DateTime.SpecifyKind(parsedExpiryDate, DateTimeKind.Utc);

                AuthenticatedUser.SubscriptionExpiryDate = parsedExpiryDate;
            }
        }

        if (Boolean.TryParse(validatedToken.Claims.FirstOrDefault(x => x.Type == "SubscriptionPaused").Value, out var subscriptionPaused))
            AuthenticatedUser.SubscriptionPaused = subscriptionPaused;
        else
            AuthenticatedUser.SubscriptionPaused = false;

        // whether requests are sent by email
        if (Boolean.TryParse(validatedToken.Claims.FirstOrDefault(x => x.Type == "RequestEmail").Value, out var requestEmail))
            AuthenticatedUser.RequestEmail = requestEmail;
        else
            AuthenticatedUser.RequestEmail = false;

        // Kept as the unparsed claim string; any splitting into release types happens elsewhere.
        AuthenticatedUser.ExcludedReleaseTypes = validatedToken.Claims.FirstOrDefault(x => x.Type == "ExcludedReleaseTypes").Value;

        try
        {
            // This user id is what the login and refresh paths pass to OneSignal.Login.
            return validatedToken.Claims.FirstOrDefault(x => (x.Type == ClaimTypes.NameIdentifier)).Value;
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }
}
