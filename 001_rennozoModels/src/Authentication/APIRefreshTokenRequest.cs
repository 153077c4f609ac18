/*
 * Holds a refresh token, a client id and a flag asking for the token to be rotated.
 */
namespace rennozo.Models.Authentication;

public class APIRefreshTokenRequest
{
    public string RefreshToken { get; set; }
    public string ClientId { get; set; }
    public bool RotateRefreshToken { get; set; }
}
