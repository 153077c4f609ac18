/*
 * Describes one automatic playlist clean-up period and builds the localized label shown for it.
 */
using rennozo.Models.Resources;

namespace valraNix.Models
{
    public class CleanUpPlaylistOption
    {
        public bool Active { get; set; } = false;
        public int PeriodValue { get; set; } = 0;
        public string PeriodType { get; set; }
        public string Display
        {
            get
            {
                // A PeriodValue of 0 means never, whatever PeriodType is. "w" selects weeks, and
                // any other type, null included, is treated as months: 1 gives the single-month
                // text and 3 gives the plural text with 3 inserted.
                if (this.PeriodValue == 0)
                    return UIResources.SettingsAutoDeleteOptionNever;
                else if (this.PeriodType == "w")
                    return string.Format(UIResources.SettingsAutoDeleteOptionXWeeks, this.PeriodValue);
                else
                    if (this.PeriodValue == 1)
                        return string.Format(UIResources.SettingsAutoDeleteOption1Month, this.PeriodValue);
                    else
                        return string.Format(UIResources.SettingsAutoDeleteOptionXMonths, this.PeriodValue);
            }
        }
    }
}
