/*
 * Pairs a release with its matching notification record.
 */
using rennozo.Models.Entities;

namespace rennozo.Models.Releases
{
    public class ReleaseWithNotification
    {
        public Release Release { get; set; }
        public ReleaseNotification ReleaseNotification { get; set; }
    }
}
