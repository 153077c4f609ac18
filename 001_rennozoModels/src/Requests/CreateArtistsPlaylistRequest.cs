/*
 * The playlist to build from user and other artist ids, with a number of top tracks.
 */
using rennozo.Models.Entities;

namespace rennozo.Models.Requests
{
    public class CreateArtistsPlaylistRequest
    {
        public Playlist Playlist { get; set; }
        public int NumberOfTopTracks { get; set; }
        public List<string> UserArtistIds { get; set; }
        public List<string> OtherArtistIds { get; set; }
    }
}
