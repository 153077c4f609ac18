/*
 * A playlist entity alongside the provider's view of it (id, name, image, creation date and track
 * count), plus flags for whether its existence was checked and confirmed.
 */
using rennozo.Models.Entities;

namespace rennozo.Models.Playlists;

public class PlaylistInfo
{
    public Playlist Playlist { get; set; }
    public string ProviderId { get; set; }
    public string Name { get; set; }
    public string? Image { get; set; }
    public DateTime? DateCreated { get; set; }
    public bool Default { get; set; }
    public int NumberOfTracks { get; set; }
    public bool StatusCheckInitiated { get; set; }
    public bool StatusChecked { get; set; }
    public bool Exists { get; set; }
}
