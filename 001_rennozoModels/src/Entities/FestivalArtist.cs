/*
 * A festival lineup artist with its own SpotifyId and verification state, kept in a table separate
 * from Artist.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Microsoft.EntityFrameworkCore;

namespace rennozo.Models.Entities
{
    /// <summary>
    /// One composite index over the three columns in this order.
    /// </summary>
    [Index(nameof(FesticketId), nameof(SpotifyId), nameof(SpotifyIdVerified))]
    public class FestivalArtist
    {
        [Key]
        public int FestivalArtistId { get; set; }

        [StringLength(255)]
        public string Name { get; set; }

        [StringLength(250)]
        public string Image { get; set; }

        public int? FesticketId { get; set; }

        public DateTime? DateAdded { get; set; }

        [StringLength(50)]
        public string SpotifyId { get; set; }

        public bool? SpotifyIdVerified { get; set; }

        public DateTime? DateVerified { get; set; }

        [StringLength(50)]
        public string VerifiedByUserId { get; set; }

        /// <summary>
        /// This is nullable, so null separates a row never checked from one checked on a stored
        /// date.
        /// </summary>
        public DateTime? DateLastCheckedForId { get; set; }
    }
}
