/*
 * A user's artist together with its current playlist and the new one to move it to.
 */
using rennozo.Models.Entities;

namespace rennozo.Models.Requests
{
    public class ChangeArtistPlaylistRequest
    {
        public UserArtist UserArtist { get; set; }
        public Playlist CurrentPlaylist { get; set; }
        public Playlist NewPlaylist { get; set; }
    }
}
