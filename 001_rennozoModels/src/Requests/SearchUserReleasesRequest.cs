/*
 * Search term for a user's releases, which defaults to an empty string.
 */
namespace rennozo.Models.Requests;

public class SearchUserReleasesRequest
{
    public string SearchTerm { get; set; } = string.Empty;
}
