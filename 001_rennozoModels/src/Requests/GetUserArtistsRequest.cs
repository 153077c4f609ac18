/*
 * A search term with paging for listing a user's artists.
 */
using rennozo.Models.Pagination;

namespace rennozo.Models.Requests;

public class GetUserArtistsRequest
{
    public string SearchTerm { get; set; }
    public PagingRequest PagingRequest { get; set; }
}
