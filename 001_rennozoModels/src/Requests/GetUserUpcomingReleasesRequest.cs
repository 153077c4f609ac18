/*
 * Paging settings for fetching a user's upcoming releases.
 */
using rennozo.Models.Pagination;

namespace rennozo.Models.Requests;

public class GetUserUpcomingReleasesRequest
{
    public PagingRequest PagingRequest { get; set; }
}
