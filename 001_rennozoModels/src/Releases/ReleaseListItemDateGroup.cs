/*
 * Items sharing one sent date, which DateGroupHelper fills in batches through AddRange.
 */
using rennozo.Models.Collections;

namespace rennozo.Models.Releases
{
    public class ReleaseListItemDateGroup
    {
        public DateTime DateSent { get; set; }
        public ObservableRangeCollection<ReleaseListItem> Releases { get; set; }
    }
}
