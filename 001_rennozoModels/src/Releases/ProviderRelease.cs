/*
 * Identifies a release and its artist at a provider, with an integer source code.
 */
namespace rennozo.Models.Releases;

public class ProviderRelease
{
    public string ProviderReleaseId { get; set; }
    public string ProviderArtistId { get; set; }
    public int ProviderSource { get; set; }
}
