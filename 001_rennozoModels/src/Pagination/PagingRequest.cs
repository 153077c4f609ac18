/*
 * Requested page, size and sort; PagingHelper replaces a zero page or size with defaults.
 */
namespace rennozo.Models.Pagination;

public class PagingRequest
{
    public int Page { get; set; }
    public int PageSize { get; set; }
    public string OrderBy { get; set; }
    public bool Ascending { get; set; }
}
