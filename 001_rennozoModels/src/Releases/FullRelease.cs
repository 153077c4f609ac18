/*
 * A release with its artists and tracks; artists start empty and tracks start null.
 */
using rennozo.Models.Entities;

namespace rennozo.Models.Releases;

public class FullRelease
{
    public Release Release { get; set; }
    public List<UserArtist> Artists { get; set; } = new List<UserArtist>();
    public List<Track> Tracks { get; set; }
}
