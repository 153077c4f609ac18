/*
 * Holds an access token, a refresh token and an expiration time.
 */
namespace rennozo.Models.Authentication;

public class APIToken
{
    public string AccessToken { get; set; }
    public string RefreshToken { get; set; }
    public DateTime Expiration { get; set; }
}
