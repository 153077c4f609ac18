/*
 * Nullable client id, redirect URI and return URL for login.
 */
namespace rennozo.Models.Requests;

public class UserLoginRequest
{
    public string? ClientId { get; set; }
    public string? RedirectUri { get; set; }
    public string? ReturnUrl { get; set; }
}
