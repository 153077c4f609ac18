/*
 * A full release to check, and whether repeated single tracks are ignored.
 */
using rennozo.Models.Releases;

namespace rennozo.Models.Requests;

public class CheckTracksRequest
{
    public FullRelease FullRelease { get; set; }
    public bool IgnoreRepeatSingleTracks { get; set; }
}
