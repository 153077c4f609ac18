/*
 * A search term together with the playlist id it applies to.
 */
namespace rennozo.Models.Requests;

public class SearchRequest
{
    public string SearchTerm { get; set; }
    public int PlaylistId { get; set; }
}
