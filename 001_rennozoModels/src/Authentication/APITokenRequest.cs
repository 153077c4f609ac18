/*
 * Holds a single client id string.
 */
namespace rennozo.Models.Authentication;

public class APITokenRequest
{
    public string ClientId { get; set; }
}
