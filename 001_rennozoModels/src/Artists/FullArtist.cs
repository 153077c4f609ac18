/*
 * Gathers one user artist with its image, playlist, and recent and upcoming release notifications.
 */
using rennozo.Models.Entities;
using rennozo.Models.Spotify;

namespace rennozo.Models.Artists;

public class FullArtist
{
    public UserArtist Artist { get; set; }
    public Image Image { get; set; }
    public Playlist Playlist { get; set; }
    /// <summary>
    /// Both release lists start empty rather than null, so callers can enumerate them without a
    /// null check.
    /// </summary>
    public List<ReleaseNotification> RecentReleases { get; set; } = new List<ReleaseNotification>();
    public List<UpcomingReleaseGroupNotification> UpcomingReleases { get; set; } = new List<UpcomingReleaseGroupNotification>();
}
