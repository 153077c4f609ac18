/*
 * Gets API tokens from the token endpoints and keeps per-user tokens in AuthMemoryCache under keys
 * of the form username + "-accesstoken" or username + "-refreshtoken". It also rebuilds a user's
 * claims identity from a validated access token. The current user comes from the HttpContext when
 * one exists, and otherwise from the AuthenticationStateProvider. GetUserAccessToken prefers the
 * cached access token over the "AccessToken" claim. GetNewUserAccessTokenAsync reads the cached
 * refresh token and exchanges it. It then either rewrites the claims through SetUserClaims, which
 * also caches the new refresh token, or caches only the new access token. When no cache was
 * injected, each method that uses it first resolves it through ServiceHelper.
 */
using welviTec.Core.Interfaces;
using rennozo.Models.Authentication;
using Newtonsoft.Json;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Http;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using Microsoft.IdentityModel.Tokens;
using rennozo.Models.Exceptions;
using rennozo.Models.Helpers;
using Microsoft.Extensions.Configuration;
using Microsoft.AspNetCore.Components.Authorization;
using welviTec.Core.Cache;
using System.Linq;
using Microsoft.Extensions.Caching.Memory;
using System.Net;

namespace welviTec.Core.Services
{
    public class AuthService : IAuthService
    {
        private readonly HttpClient _httpClient;
        private readonly IHttpContextAccessor _httpContextAccessor;
        private readonly JwtSecurityTokenHandler _tokenHandler;
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Null unless the six-argument constructor is used; resolved lazily on first use.
        /// </summary>
        private AuthMemoryCache _authMemoryCache;
        /// <summary>
        /// Set only by the six-argument constructor and read only when no HttpContext is available.
        /// </summary>
        private AuthenticationStateProvider _authenticationStateProvider;

        /// <summary>
        /// Creates its own client. "ApiBaseAddress" must be an absolute URI, or the Uri constructor
        /// throws.
        /// </summary>
        public AuthService(JwtSecurityTokenHandler tokenHandler, IConfiguration configuration)
        {
            _tokenHandler = tokenHandler;
            _configuration = configuration;
            _httpClient = new HttpClient();
            _httpClient.BaseAddress = new Uri(_configuration["ApiBaseAddress"]);
        }

        public AuthService(HttpClient httpClient, IHttpContextAccessor httpContextAccessor, JwtSecurityTokenHandler tokenHandler, IConfiguration configuration)
        {
            _httpClient = httpClient;
            _httpContextAccessor = httpContextAccessor;
            _tokenHandler = tokenHandler;
            _configuration = configuration;
            // Setting BaseAddress requires that the injected client has not sent a request yet.
            _httpClient.BaseAddress = new Uri(_configuration["ApiBaseAddress"]);
        }
        public AuthService(HttpClient httpClient, IHttpContextAccessor httpContextAccessor, JwtSecurityTokenHandler tokenHandler, IConfiguration configuration,
            AuthMemoryCache authMemoryCache, AuthenticationStateProvider authenticationStateProvider)
        {
            _httpClient = httpClient;
            _httpContextAccessor = httpContextAccessor;
            _tokenHandler = tokenHandler;
            _configuration = configuration;
            _authMemoryCache = authMemoryCache;
            _authenticationStateProvider = authenticationStateProvider;
            _httpClient.BaseAddress = new Uri(_configuration["ApiBaseAddress"]);
        }

        /// <summary>
        /// Posts a JSON body carrying a fixed client id to "api/token/", resolved against the base
        /// address, with the given access token as the bearer. Returns the deserialized APIToken on
        /// a 2xx status, and null on any other status.
        /// </summary>
        public async Task<APIToken> GetAPIToken(string accessToken)
        {
            var url = "api/token/";
            var apiTokenRequest = new APITokenRequest
            {
                ClientId = "rennozoWebApp"
            };
            var apiTokenRequestJson = JsonConvert.SerializeObject(apiTokenRequest, Formatting.Indented);
            var requestMessage = new HttpRequestMessage(HttpMethod.Post, url);
            requestMessage.Headers.Add("Authorization", "Bearer " + accessToken);
            requestMessage.Content = new StringContent(apiTokenRequestJson, Encoding.UTF8, "application/json");
            var response = await _httpClient.SendAsync(requestMessage);
            var result = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<APIToken>(result);
            }
            return null;
        }

        /// <summary>
        /// Sends no Authorization header; the refresh token travels in the body along with the
        /// caller's rotate flag. Unlike GetAPIToken, a non-2xx status throws an AppException whose
        /// message is the raw response body.
        /// </summary>
        public async Task<APIToken> GetAPITokenFromRefreshToken(string refreshToken, bool rotateRefreshToken)
        {
            var url = "api/token/refresh-token/";
            var apiTokenRequest = new APIRefreshTokenRequest
            {
                RefreshToken = refreshToken,
                ClientId = "rennozoWebApp",
                RotateRefreshToken = rotateRefreshToken
            };

            var apiTokenRequestJson = JsonConvert.SerializeObject(apiTokenRequest, Formatting.Indented);
            var requestMessage = new HttpRequestMessage(HttpMethod.Post, url);
            requestMessage.Content = new StringContent(apiTokenRequestJson, Encoding.UTF8, "application/json");
            var response = await _httpClient.SendAsync(requestMessage);
            var result = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<APIToken>(result);
            }

            throw new AppException(result);
        }

        /// <summary>
        /// Takes the username from the ClaimTypes.Name claim and looks up
        /// "&lt;username&gt;-accesstoken", e.g. "user1-accesstoken".
        /// </summary>
        public virtual async Task<string> GetUserAccessToken()
        {
            var userCredentials = _httpContextAccessor == null || _httpContextAccessor.HttpContext == null ?
                (await _authenticationStateProvider.GetAuthenticationStateAsync()).User.Claims
                : _httpContextAccessor.HttpContext.User.Claims;
            var username = userCredentials.Where(w => w.Type == ClaimTypes.Name).FirstOrDefault().Value;

            if (_authMemoryCache == null)
                _authMemoryCache = ServiceHelper.GetService<AuthMemoryCache>();

            // The cached value wins because a refresh without rotation updates only the cache,
            // leaving the "AccessToken" claim older.
            if (_authMemoryCache.TryGetValue(username + "-accesstoken", out object accessToken))
            {
                return accessToken.ToString();
            }
            else
            {
                //get token from user claims
                var token = userCredentials.Where(w => w.Type == "AccessToken").FirstOrDefault().Value;
                return token;
            }
        }

        /// <summary>
        /// The flag has two effects. It is sent as the rotate request, and when true the returned
        /// token is also written into the user's claims.
        /// </summary>
        public virtual async Task<string> GetNewUserAccessTokenAsync(
            bool rotateRefreshTokenAndSetClaims)
        {
            var refreshToken = string.Empty;
            string username = string.Empty;
            // Wraps the HttpContext user in an AuthenticationState, so both sources expose the
            // same User shape below.
            var userCredentials = _httpContextAccessor == null || _httpContextAccessor.HttpContext == null ?
                (await _authenticationStateProvider.GetAuthenticationStateAsync()) :
                new AuthenticationState(_httpContextAccessor.HttpContext.User);
            username = userCredentials.User.Claims.Where(w => w.Type == ClaimTypes.Name).FirstOrDefault().Value;
            try
            {
                if(_authMemoryCache == null)
                    _authMemoryCache = ServiceHelper.GetService<AuthMemoryCache>();

                // A missing entry makes Get return null and ToString throw. The catch turns that
                // into an AppApiAuthenticationException because refreshToken is still empty.
                refreshToken = _authMemoryCache.Get(username + "-refreshtoken").ToString();
            }
            catch(Exception ex)
            {
                if(string.IsNullOrEmpty(refreshToken))
                    throw new AppApiAuthenticationException("Unable to retrieve refresh token");
            }

            //request new access token
            try
            {
                var apiToken = await GetAPITokenFromRefreshToken(refreshToken, rotateRefreshTokenAndSetClaims);
                // With rotation, SetUserClaims replaces the identity's claims and caches the new
                // refresh token, but does not touch the access-token cache entry. Without
                // rotation, only the access token is cached and the cached refresh token stays as
                // it was.
                if(rotateRefreshTokenAndSetClaims)
                    await SetUserClaims(apiToken, userCredentials.User.Identity as ClaimsIdentity);
                else
                {
                    _authMemoryCache.Remove(username + "-accesstoken");
                    _authMemoryCache.Set<string>(username + "-accesstoken", apiToken.AccessToken);
                }
                return apiToken.AccessToken;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Validates the token's signature against a symmetric key built from the ASCII bytes of
        /// the "JWT:Secret" setting. Issuer and audience are not checked. A zero clock skew means a
        /// token is rejected as soon as its lifetime ends. Validation failures reach the caller
        /// through the rethrowing catch blocks.
        /// </summary>
        public async Task SetUserClaims(APIToken apiToken, ClaimsIdentity identity)
        {
            JwtSecurityToken token = new JwtSecurityToken();
            SymmetricSecurityKey authSigningKey;
            
            authSigningKey = new SymmetricSecurityKey(Encoding.ASCII.GetBytes(_configuration["JWT:Secret"]));
            try
            {
                var tokenValidationParameters = new TokenValidationParameters
                {
                    ValidateIssuerSigningKey = true,
                    IssuerSigningKey = authSigningKey,
                    ValidateIssuer = false,
                    ValidateAudience = false,
                    ClockSkew = TimeSpan.Zero
                };
                // Validation runs before any claim is removed, so a rejected token leaves the
                // identity unchanged.
                _tokenHandler.ValidateToken(apiToken.AccessToken, tokenValidationParameters, out var securityToken);

                // ToList takes a snapshot, because removing claims while enumerating the live
                // Claims sequence would break the loop.
                foreach (var claim in identity.Claims.ToList())
                {
                    identity.TryRemoveClaim(claim);
                }

                token = (JwtSecurityToken)securityToken;
                // The name comes from the validated token, not from the old identity, and later
                // keys the cached refresh token.
                string Username = token.Claims.First(x => x.Type == ClaimTypes.Name).Value;


                identity.AddClaim(new Claim(ClaimTypes.Name, Username));
                identity.AddClaim(new Claim("AccessToken", apiToken.AccessToken));
                identity.AddClaim(new Claim("RefreshToken", apiToken.RefreshToken));
                // Expiration is copied from the APIToken response, not from the token's own
                // claims.
                identity.AddClaim(new Claim("Expiration", apiToken.Expiration.ToString()));

                string subscriptionExpiryDate = token.Claims.FirstOrDefault(x => x.Type == "SubscriptionExpiryDate")?.Value;

                string freeTrialEndDate = token.Claims.FirstOrDefault(x => x.Type == "FreeTrialEndDate")?.Value;

                // Each boolean flag is parsed and rewritten through bool.ToString: "true" in the
                // token becomes "True", while an unparseable value such as "yes" falls back to
                // "false".
                if (Boolean.TryParse(
                    token.Claims.FirstOrDefault(x => x.Type == "SetUpInProgress").Value,
                    out bool setupInProgress))
                    identity.AddClaim(new Claim("SetUpInProgress", setupInProgress.ToString()));
                else
                    identity.AddClaim(new Claim("SetUpInProgress", "false"));

                if (Boolean.TryParse(
                    token.Claims.FirstOrDefault(x => x.Type == "V1User").Value,
                    out bool v1User))
                    identity.AddClaim(new Claim("V1User", v1User.ToString()));
                else
                    identity.AddClaim(new Claim("V1User", "false"));

                if (Boolean.TryParse(
                    token.Claims.FirstOrDefault(x => x.Type == "OnFreeTrial").Value,
                    out bool onFreeTrial))
                    identity.AddClaim(new Claim("OnFreeTrial", onFreeTrial.ToString()));
                else
                    identity.AddClaim(new Claim("OnFreeTrial", "false"));

                // Date claims are copied only when they match DateToStringHelper.DateStringFormat
                // exactly under the invariant culture. Otherwise the claim is left out entirely,
                // with no default.
                if (!string.IsNullOrEmpty(freeTrialEndDate) && DateTime.TryParseExact(freeTrialEndDate, DateToStringHelper.DateStringFormat, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out _))
                    identity.AddClaim(new Claim("FreeTrialEndDate", freeTrialEndDate));

                if (Boolean.TryParse(
                    token.Claims.FirstOrDefault(x => x.Type == "FreeTrialEnded").Value,
                    out bool freeTrialEnded))
                    identity.AddClaim(new Claim("FreeTrialEnded", freeTrialEnded.ToString()));
                else
                    identity.AddClaim(new Claim("FreeTrialEnded", "true"));

                if (Boolean.TryParse(
                    token.Claims.FirstOrDefault(x => x.Type == "HasSubscribed").Value,
                    out bool hasSubscribed))
                    identity.AddClaim(new Claim("HasSubscribed", hasSubscribed.ToString()));
                else
                    identity.AddClaim(new Claim("HasSubscribed", "false"));

                if (Boolean.TryParse(
                    token.Claims.FirstOrDefault(x => x.Type == "Subscribed").Value,
                    out bool subscribed))
                    identity.AddClaim(new Claim("Subscribed", subscribed.ToString()));
                else
                    identity.AddClaim(new Claim("Subscribed", "false"));

                // SubscriptionStatus is copied without parsing and has no fallback.
                identity.AddClaim(new Claim("SubscriptionStatus", token.Claims.FirstOrDefault(x => x.Type == "SubscriptionStatus")?.Value));

                if (!string.IsNullOrEmpty(subscriptionExpiryDate) && DateTime.TryParseExact(subscriptionExpiryDate, DateToStringHelper.DateStringFormat, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out _))
                    identity.AddClaim(new Claim("SubscriptionExpiryDate", subscriptionExpiryDate));

                if (Boolean.TryParse(
                    token.Claims.FirstOrDefault(x => x.Type == "SubscriptionPaused").Value,
                    out bool subscriptionPaused))
                    identity.AddClaim(new Claim("SubscriptionPaused", subscriptionPaused.ToString()));
                else
                    identity.AddClaim(new Claim("SubscriptionPaused", "false"));

                if (Boolean.TryParse(
                    token.Claims.FirstOrDefault(x => x.Type == "RequestEmail").Value,
                    out bool requestEmail))
                    identity.AddClaim(new Claim("RequestEmail", requestEmail.ToString()));
                else
                    identity.AddClaim(new Claim("RequestEmail", "false"));


                // CultureInfo, TimeZone and ExcludedReleaseTypes fall back to an empty string, so
                // these claim types exist once this block is reached.
                if (!string.IsNullOrEmpty(token.Claims.FirstOrDefault(x => x.Type == "CultureInfo")?.Value))
                    identity.AddClaim(new Claim("CultureInfo",
                        token.Claims.FirstOrDefault(x => x.Type == "CultureInfo")?.Value));
                else
                    identity.AddClaim(new Claim("CultureInfo", ""));

                if (!string.IsNullOrEmpty(token.Claims.FirstOrDefault(x => x.Type == "TimeZone")?.Value))
                    identity.AddClaim(new Claim("TimeZone",
                        token.Claims.FirstOrDefault(x => x.Type == "TimeZone")?.Value));
                else
                    identity.AddClaim(new Claim("TimeZone", ""));

                if (!string.IsNullOrEmpty(token.Claims.FirstOrDefault(x => x.Type == "ExcludedReleaseTypes")?.Value))
                    identity.AddClaim(new Claim("ExcludedReleaseTypes",
                        token.Claims.FirstOrDefault(x => x.Type == "ExcludedReleaseTypes")?.Value));
                else
                    identity.AddClaim(new Claim("ExcludedReleaseTypes", ""));


                // Stored as e.g. "user1-refreshtoken", the key GetNewUserAccessTokenAsync reads on
                // the next refresh.
                await StoreRefreshTokenAsync(Username + "-refreshtoken", apiToken.RefreshToken);
            }
            catch (SecurityTokenNotYetValidException)
            {
                throw;
            }
            catch (SecurityTokenValidationException)
            {
                throw;
            }
        }

        /// <summary>
        /// Contains no await, so it completes synchronously. The entry is set without expiration
        /// options and lasts until replaced, removed or evicted.
        /// </summary>
        public virtual async Task StoreAccessTokenAsync(string storageKeyName, string accessToken)
        {
            if (_authMemoryCache == null)
                _authMemoryCache = ServiceHelper.GetService<AuthMemoryCache>();

            _authMemoryCache.Remove(storageKeyName);
            _authMemoryCache.Set<string>(storageKeyName, accessToken);
        }

        /// <summary>
        /// Same replace-by-key behaviour as StoreAccessTokenAsync, but for refresh tokens.
        /// </summary>
        public virtual async Task StoreRefreshTokenAsync(string storageKeyName, string refreshToken)
        {
            if (_authMemoryCache == null)
                _authMemoryCache = ServiceHelper.GetService<AuthMemoryCache>();

            _authMemoryCache.Remove(storageKeyName);
            _authMemoryCache.Set<string>(storageKeyName, refreshToken);
        }

        /// <summary>
        /// Stores the string "true", which is the exact value IsSetUpComplete checks for.
        /// </summary>
        public virtual void StoreSetUpComplete(string storageKeyName)
        {
            if(_authMemoryCache == null)
               _authMemoryCache = ServiceHelper.GetService<AuthMemoryCache>();

            _authMemoryCache.Remove(storageKeyName);
            _authMemoryCache.Set<string>(storageKeyName, "true");
        }

        /// <summary>
        /// Returns false for a missing key or any value other than "true".
        /// </summary>
        public virtual bool IsSetUpComplete(string storageKeyName)
        {
            if (_authMemoryCache == null)
                _authMemoryCache = ServiceHelper.GetService<AuthMemoryCache>();
            
            var result = _authMemoryCache.Get(storageKeyName);
            if (result != null && result.ToString() == "true")
                return true;
            else
                return false;
        }

    }
}
