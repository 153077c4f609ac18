/*
 * Filter values for a festival chart: a date-added choice, a country, a date range held as
 * strings, and an artist.
 */
using System.ComponentModel.DataAnnotations;
using rennozo.Models.Helpers;

namespace rennozo.Models.Festivals
{
    public class FestivalChartFilter
    {
        [Display(Name = "Date Added")]
        public int? DateAdded { get; set; }
        [Display(Name = "Country")]
        public string Country { get; set; }
        [Display(Name = "Date")]
        public string DateFrom {get; set;}
        /// <summary>
        /// This has no Display attribute, so its label falls back to the property name DateTo.
        /// </summary>
        public string DateTo {get; set;}
        [Display(Name = "Artist")]
        public string Artist { get; set; }
    }
}
