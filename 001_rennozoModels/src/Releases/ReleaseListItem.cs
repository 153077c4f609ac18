/*
 * Flat view of one sent release notification for list display: release details, artist and label,
 * and the playlist assigned to it.
 */
namespace rennozo.Models.Releases;

public class ReleaseListItem
{
    public DateTime DateSent { get; set; }
    public int ReleaseNotificationId { get; set; }
    public int ReleaseId { get; set; }
    public string ProviderReleaseId { get; set; }
    public string? Artwork { get; set; }
    public string Title { get; set; }
    public string ReleaseType { get; set; }
    public string ReleaseTypeIcon
    {
        get
        {
            // Lower-cases ReleaseType with the current culture for use as an icon key; a null
            // ReleaseType throws here.
            return ReleaseType.ToLower();
        }
    }
    public int NumberOfTracks { get; set; }
    public string Artist { get; set; }
    public string Label { get; set; }
    public int? PlaylistId { get; set; }
    public bool PlaylistDefault { get; set; }
    public string PlaylistName { get; set; }
    public string? PlaylistProviderId { get; set; }
}
