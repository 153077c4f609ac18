/*
 * A playlist filter together with its current playlist and the new one to move it to.
 */
using rennozo.Models.Entities;

namespace rennozo.Models.Requests
{
    public class ChangePlaylistRequest
    {
        public PlaylistFilter PlaylistFilter { get; set; }
        public Playlist CurrentPlaylist { get; set; }
        public Playlist NewPlaylist { get; set; }
    }
}
