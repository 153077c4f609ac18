/*
 * Identifies the artist to exclude by name and provider id.
 */
namespace rennozo.Models.Requests;

public class ExcludeArtistRequest
{
    public string Name { get; set; }
    public string ProviderArtistId { get; set; }
}
