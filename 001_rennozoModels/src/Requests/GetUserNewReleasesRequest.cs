/*
 * Filters for a user's new releases: today only, a date-navigation period, release types, and
 * paging.
 */
using rennozo.Models.Pagination;
using rennozo.Models.Releases;

namespace rennozo.Models.Requests;

public class GetUserNewReleasesRequest
{
    public bool TodayOnly { get; set; }
    public ReleasesListDateNavOption DateNavOption { get; set; }
    public List<string> ReleaseTypes { get; set; }
    public PagingRequest PagingRequest { get; set; }
}
