/*
 * One page of results together with the paging metadata describing it.
 */
namespace rennozo.Models.Pagination;

public class PagedResults<T>
{
    public IEnumerable<T> Results { get; set; }
    public Paging Paging { get; set; }
}
