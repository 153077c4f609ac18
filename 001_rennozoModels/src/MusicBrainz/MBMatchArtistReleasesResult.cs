/*
 * Whether an artist's releases matched, plus the Spotify release total.
 */
namespace rennozo.Models.MusicBrainz;

public class MBMatchArtistReleasesResult
{
    public int SpotifyReleaseTotal { get; set; }
    public bool MatchFound { get; set; }
}
