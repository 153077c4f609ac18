/*
 * Username, provider, client id and external refresh token, all nullable.
 */
namespace rennozo.Models.Requests;

public class RefreshTokenRequest
{
    public string? Username { get; set; }
    public string? Provider { get; set; }
    public string? ClientId { get; set; }
    public string? ExternalRefreshToken { get; set; }
}
