/*
 * Artist ids to exclude when fetching playlists.
 */
namespace rennozo.Models.Requests
{
    public class GetPlaylistsRequest
    {
        public List<string> ExcludeArtistIds { get; set; }
    }
}
