/*
 * Pairs a time zone Id with the text shown for it.
 */
namespace valraNix.Models
{
    public class TimeZoneOption
    {
        public string Id { get; set; }
        public string DisplayName { get; set; }
    }
}
