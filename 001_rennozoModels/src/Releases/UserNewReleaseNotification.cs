/*
 * Links a user id to a new release by local and provider ids, with the artist id and title.
 */
namespace rennozo.Models.Releases;

public class UserNewReleaseNotification
{
    public string UserId { get; set; }
    public int ReleaseId { get; set; }
    public string ProviderReleaseId { get; set; }
    public string ProviderArtistId { get; set; }
    public string Title { get; set; }
}
