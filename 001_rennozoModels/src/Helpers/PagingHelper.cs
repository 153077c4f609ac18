/*
 * Cuts one page out of an in-memory sequence and fills in the matching Paging metadata, applying
 * defaults when the request is missing or zeroed.
 */
using rennozo.Models.Pagination;

namespace rennozo.Models.Helpers;

public static class PagingHelper<T>
{
    public async static Task<PagedResults<T>> ApplyPagingAsync(PagingRequest pagingRequest, IEnumerable<T> records)
    {
        var pagedResults = new PagedResults<T>();
        pagedResults.Paging = new Paging();

        // Defaults are written into the caller's request object: null becomes a new request, then
        // a zero page becomes 1 and a zero size becomes 24, each replaced separately.
        if (pagingRequest == null)
        {
            pagingRequest = new PagingRequest();
        }

        if (pagingRequest.Page == 0)
        {
            pagingRequest.Page = 1;
        }

        if (pagingRequest.PageSize == 0)
        {
            pagingRequest.PageSize = 24;
        }

        var skip = pagingRequest.PageSize * (pagingRequest.Page - 1);

        // The sequence is enumerated twice, once to count it and once to take the page.
        pagedResults.Paging.TotalNumberOfRecords = records.Count();

        IQueryable<T> pagedRecords = records.AsQueryable().Skip(skip).Take(pagingRequest.PageSize);

        pagedResults.Results = pagedRecords.ToList();

        // Ceiling division: 50 records at 24 per page is 2 full pages plus a remainder of 2, so 3
        // pages. No records gives 0 pages and no next page.
        int remainder = pagedResults.Paging.TotalNumberOfRecords % pagingRequest.PageSize;
        pagedResults.Paging.TotalNumberOfPages = (pagedResults.Paging.TotalNumberOfRecords / pagingRequest.PageSize) + (remainder == 0 ? 0 : 1);

        pagedResults.Paging.PreviousPage = pagingRequest.Page > 1;
        pagedResults.Paging.NextPage = pagingRequest.Page < pagedResults.Paging.TotalNumberOfPages;
        pagedResults.Paging.Page = pagingRequest.Page;
        pagedResults.Paging.PageSize = pagingRequest.PageSize;

        return pagedResults;
    }
}
