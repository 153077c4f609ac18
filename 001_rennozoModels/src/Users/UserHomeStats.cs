/*
 * Bundles four sequences: latest release list items, two sets of upcoming release group
 * notifications, and the latest added user artists.
 */
using rennozo.Models.Entities;
using rennozo.Models.Releases;

namespace rennozo.Models.Users;

public class UserHomeStats
{
    /// <summary>
    /// Each sequence starts as an empty list, so it is never null unless a caller assigns null.
    /// </summary>
    public IEnumerable<ReleaseListItem> LatestReleaseListItems { get; set; } = new List<ReleaseListItem>();
    public IEnumerable<UpcomingReleaseGroupNotification> UpcomingReleases { get; set; } = new List<UpcomingReleaseGroupNotification>();
    public IEnumerable<UpcomingReleaseGroupNotification> LatestUpcomingReleaseNotifications { get; set; } = new List<UpcomingReleaseGroupNotification>();
    public IEnumerable<UserArtist> LatestArtistsAdded { get; set; } = new List<UserArtist>();
}
