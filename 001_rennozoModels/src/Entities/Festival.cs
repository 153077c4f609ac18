/*
 * An EF Core entity for one festival edition, indexed by FesticketId. It covers identity,
 * schedule, location, images, links, store availability and a delete flag. Each StringLength caps
 * its column, so widening a field means changing it here and updating the schema.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Microsoft.EntityFrameworkCore;

namespace rennozo.Models.Entities
{
    [Index(nameof(FesticketId))]
    public class Festival
    {
        [Key]
        public int FestivalId { get; set; }

        /// <summary>
        /// Unlike FestivalArtist.FesticketId, this is non-nullable, so every festival row carries
        /// one; it is 0 when unset.
        /// </summary>
        public int FesticketId { get; set; }

        [StringLength(200)]
        public string Name { get; set; }

        [StringLength(100)]
        public string Slug { get; set; }

        [StringLength(50)]
        public string Edition { get; set; }

        public DateTime Start { get; set; }

        public DateTime End { get; set; }

        [StringLength(25)]
        public string Status { get; set; }

        [StringLength(300)]
        public string Website { get; set; }

        [StringLength(150)]
        public string Baseline { get; set; }

        [StringLength(150)]
        public string Logo { get; set; }

        [StringLength(150)]
        public string CardImage { get; set; }

        [StringLength(150)]
        public string BackgroundPicture { get; set; }

        [StringLength(200)]
        public string LocationName { get; set; }

        [StringLength(1500)]
        public string LocationInfo { get; set; }

        /// <summary>
        /// Coordinates are kept as text up to 25 characters, so callers must parse them before any
        /// numeric use.
        /// </summary>
        [StringLength(25)]
        public string Latitude { get; set; }

        [StringLength(25)]
        public string Longitude { get; set; }

        [StringLength(200)]
        public string Address { get; set; }

        [StringLength(50)]
        public string City { get; set; }

        [StringLength(50)]
        public string Postcode { get; set; }

        /// <summary>
        /// Two characters, sized for a country code.
        /// </summary>
        [StringLength(2)]
        public string Country { get; set; }

        [StringLength(150)]
        public string Url { get; set; }

        [StringLength(150)]
        public string PackagesUrl { get; set; }

        public bool StoreAvailable { get; set; }

        public DateTime DateAdded { get; set; }

        /// <summary>
        /// A plain bool column defaulting to false; setting it does not remove the row by itself.
        /// </summary>
        public bool DeleteFlag { get; set; }
    }
}
