/*
 * Artists to delete, a release id and an unfollowed-artists option.
 */
using rennozo.Models.Entities;

namespace rennozo.Models.Requests;

public class DeleteArtistsRequest
{
    public List<UserArtist> Artists { get; set; }
    public int ReleaseId { get; set; }
    public bool DeleteUnfollowedArtists { get; set; }
}
