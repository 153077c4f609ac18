/*
 * Declares token handling. It exchanges an access or refresh token for an APIToken, obtains or
 * renews the user's access token, and copies token data into a ClaimsIdentity. It also stores
 * tokens and a synchronous set-up-complete flag under caller-supplied storage keys.
 */
using System.Security.Claims;
using rennozo.Models.Authentication;

namespace welviTec.Core.Interfaces;

public interface IAuthService
{
    Task<APIToken> GetAPIToken(string accessToken);
    Task<APIToken> GetAPITokenFromRefreshToken(string refreshToken, bool rotateRefreshToken);
    Task<string> GetUserAccessToken();
    Task<string> GetNewUserAccessTokenAsync(bool rotateRefreshTokenAndSetClaims);
    Task SetUserClaims(APIToken apiToken, ClaimsIdentity identity);
    Task StoreAccessTokenAsync(string storageKeyName, string accessToken);
    Task StoreRefreshTokenAsync(string storageKeyName, string refreshToken);
    void StoreSetUpComplete(string storageKeyName);
    bool IsSetUpComplete(string storageKeyName);
}
