/*
 * Flag choosing whether inactive artists are included in the deletion.
 */
namespace rennozo.Models.Requests;

public class DeleteUnfollowedArtistsRequest
{
    public bool InactiveArtists { get; set; }
}
