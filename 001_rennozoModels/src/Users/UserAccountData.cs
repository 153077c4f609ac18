/*
 * Groups an artist total with lists of label searches, latest artists and playlists; the lists
 * have no initialiser and start null.
 */
using rennozo.Models.Entities;

namespace rennozo.Models.Users;

public class UserAccountData
{
    public int ArtistTotal { get; set; }
    public List<UserLabel> LabelSearches { get; set; }
    public List<UserArtist> LatestArtists { get; set; }
    public List<Playlist> Playlists { get; set; }
}
