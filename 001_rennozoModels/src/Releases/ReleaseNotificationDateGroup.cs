/*
 * Notifications sent on one day, as grouped by DateGroupHelper. The count, type breakdown, heading
 * and artist summary fields are not filled by GroupNewReleasesAsync.
 */
using System.Collections.ObjectModel;
using rennozo.Models.Entities;

namespace rennozo.Models.Releases
{
    public class ReleaseNotificationDateGroup
    {
        public DateTime Date { get; set; }
        public ObservableCollection<ReleaseNotification> ReleaseNotifications { get; set; }
        public int ReleaseNotificationCount { get; set; }
        public int AlbumCount { get; set; }
        public int SingleCount { get; set; }
        public int CompilationCount { get; set; }
        public string SummaryHeading { get; set; }
        public List<string> ArtistSummaryList { get; set; }
    }
}
