/*
 * Limit and offset for paging through a playlist's tracks.
 */
namespace rennozo.Models.Requests;

public class BrowsePlaylistTracksRequest
{
    public int Limit { get; set; }
    public int Offset { get; set; }
}
