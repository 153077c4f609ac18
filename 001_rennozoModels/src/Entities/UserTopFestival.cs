/*
 * Per-user entry linking a Festival through optional FestivalId, with an artist count and when it
 * topped the chart.
 */
using System;
using Newtonsoft.Json;

namespace rennozo.Models.Entities
{
    public class UserTopFestival
    {
        [System.ComponentModel.DataAnnotations.Key]
        public int UserTopFestivalId { get; set; }

        public DateTime? DateToppedChart { get; set; }

        /// <summary>
        /// Nullable, so EF Core treats the Festival relationship as optional.
        /// </summary>
        public int? FestivalId { get; set; }

        public virtual Festival Festival { get; set; }

        public int ArtistCount { get; set; }

        public bool NewTopFestival { get; set; }

        [JsonIgnore]
        public string UserId { get; set; }

        [JsonIgnore]
        public virtual ApplicationUser User { get; set; }
    }
}
