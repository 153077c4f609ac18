/*
 * An artist's name and provider id with the loop count recorded.
 */
namespace rennozo.Models.Releases;

public class ArtistBrowseReleaseFailureStat
{
    public string Name { get; set; }
    public string ProviderArtistId { get; set; }
    public int LoopCount { get; set; }
}
