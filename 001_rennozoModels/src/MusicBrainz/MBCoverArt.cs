/*
 * Cover art flags and image count read from a release's "cover-art-archive" JSON.
 */
namespace rennozo.Models.MusicBrainz;

public class MBCoverArt
{
    public bool Artwork { get; set; }
    public int Count { get; set; }
    public bool Front { get; set; }
    public bool Back { get; set; }
}
