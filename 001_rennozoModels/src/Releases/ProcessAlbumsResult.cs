/*
 * Counts releases added for the artist and for sub-artists, both starting at zero.
 */
namespace rennozo.Models.Releases;

public class ProcessAlbumsResult
{
    public int ReleasesAdded { get; set; }
    public int ReleasesAddedForSubArtists { get; set; }

    public ProcessAlbumsResult()
    {
        ReleasesAdded = 0;
        ReleasesAddedForSubArtists = 0;
    }
}
