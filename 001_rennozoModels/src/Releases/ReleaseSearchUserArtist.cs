/*
 * Artist name and provider id used when searching a user's releases.
 */
namespace rennozo.Models.Releases;

public class ReleaseSearchUserArtist
{
    public string Name { get; set; }
    public string ProviderArtistId { get; set; }
}
