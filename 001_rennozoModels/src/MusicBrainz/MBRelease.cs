/*
 * A MusicBrainz release id, with cover art read from the hyphenated "cover-art-archive" key.
 */
using Newtonsoft.Json;

namespace rennozo.Models.MusicBrainz;

public class MBRelease
{
    public string Id { get; set; }
    [JsonProperty("cover-art-archive")]
    public MBCoverArt Artwork { get; set; }
}
