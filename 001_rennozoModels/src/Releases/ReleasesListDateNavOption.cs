/*
 * A titled date-navigation choice: a period name and a numeric value.
 */
namespace rennozo.Models.Releases;

public class ReleasesListDateNavOption
{
    public string Title { get; set; }
    public string DatePeriod { get; set; }
    public int DatePeriodValue { get; set; }
}
