/*
 * Carries one integer count of new releases.
 */
namespace rennozo.Models.Responses;

public class AddArtistResponse
{
    public int NewReleaseCount { get; set; }
}
