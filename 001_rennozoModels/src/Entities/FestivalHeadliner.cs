/*
 * A headliner slot for a festival, pointing at an Artist, a FestivalArtist, or both. Each of
 * FestivalId, ArtistId and FestivalArtistId pairs with its navigation by EF Core naming
 * convention.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Microsoft.EntityFrameworkCore;

namespace rennozo.Models.Entities
{
    [Index(nameof(FesticketId))]
    public class FestivalHeadliner
    {
        [Key]
        public int FestivalHeadlinerId { get; set; }

        public int FesticketId { get; set; }

        /// <summary>
        /// A nullable ordering slot; null means no position is stored.
        /// </summary>
        public int? Position { get; set; }

        public DateTime? DateAdded { get; set; }

        public int? FestivalId { get; set; }
        public virtual Festival Festival { get; set; }

        public int? ArtistId { get; set; }
        public virtual Artist Artist { get; set; }

        public int? FestivalArtistId { get; set; }
        public virtual FestivalArtist FestivalArtist { get; set; }
    }
}
