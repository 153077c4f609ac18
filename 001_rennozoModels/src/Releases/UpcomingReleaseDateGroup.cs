/*
 * Upcoming release groups sharing one date, held in an ObservableCollection so that changes raise
 * notifications.
 */
using System.Collections.ObjectModel;
using rennozo.Models.Entities;

namespace rennozo.Models.Releases;

public class UpcomingReleaseDateGroup
{
    public DateTime Date { get; set; }
    public ObservableCollection<UpcomingReleaseGroup> Releases { get; set; }
}
