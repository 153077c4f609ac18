/*
 * A set slot on a festival stage with optional start and end times and a position. Nullable keys
 * link it to a stage and to an Artist, a FestivalArtist or both.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Microsoft.EntityFrameworkCore;

namespace rennozo.Models.Entities
{
    [Index(nameof(FesticketId))]
    public class FestivalStageArtist
    {
        [Key]
        public int FestivalStageArtistId { get; set; }

        public int FesticketId { get; set; }

        /// <summary>
        /// Both times are nullable, so a slot can be stored without set times.
        /// </summary>
        public DateTime? StartTime { get; set; }

        public DateTime? EndTime { get; set; }

        public int? Position { get; set; }

        public DateTime? DateAdded { get; set; }

        public int? FestivalStageId { get; set; }
        public virtual FestivalStage FestivalStage { get; set; }

        public int? ArtistId { get; set; }
        public virtual Artist Artist { get; set; }

        public int? FestivalArtistId { get; set; }
        public virtual FestivalArtist FestivalArtist { get; set; }
    }
}
