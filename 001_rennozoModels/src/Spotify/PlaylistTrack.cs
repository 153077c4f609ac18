/*
 * One track row: track, artist and release names as strings, an optional date added, and artwork.
 */
namespace rennozo.Models.Spotify;

public class PlaylistTrack
{
    public string TrackName { get; set; }
    public string Artists { get; set; }
    public string ReleaseName { get; set; }
    public DateTime? DateAdded { get; set; }
    public Image Artwork { get; set; }
}
