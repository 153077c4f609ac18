/*
 * Page metadata returned with results: position, size, totals, whether earlier or later pages
 * exist, and the sort, filter and view settings.
 */
namespace rennozo.Models.Pagination;

public class Paging
{
    public string ViewFormat { get; set; }
    public int Page { get; set; }
    public int PageSize { get; set; }
    public int TotalNumberOfPages { get; set; }
    public int TotalNumberOfRecords { get; set; }
    public bool PreviousPage { get; set; }
    public bool NextPage { get; set; }
    public string OrderBy { get; set; }
    public bool Ascending { get; set; }
    public Dictionary<string, string> Filters { get; set; }
}
