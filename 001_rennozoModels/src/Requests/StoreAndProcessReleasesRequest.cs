/*
 * Provider releases to store, with the search loop count reached.
 */
using rennozo.Models.Releases;

namespace rennozo.Models.Requests;

public class StoreAndProcessReleasesRequest
{
    public int SearchLoopCount { get; set; }
    public List<ProviderRelease> Releases { get; set; }
}
