/*
 * One cover image: a front flag and a string-keyed map of thumbnails.
 */
namespace rennozo.Models.MusicBrainz;

public class MBCoverArtImage
{
    public bool Front { get; set; }
    public Dictionary<string, string> Thumbnails { get; set; }
}
