/*
 * An EF Core entity for an artist row. It holds ids from several outside catalogues alongside
 * verification and release-matching state. Each StringLength becomes a column limit, and the class
 * attribute builds the table's index.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Microsoft.EntityFrameworkCore;

namespace rennozo.Models.Entities
{
    /// <summary>
    /// This is one composite index over all four columns in this order, not four separate indexes,
    /// so it serves lookups that filter on FesticketId first.
    /// </summary>
    [Index(nameof(FesticketId), nameof(SpotifyId), nameof(SpotifyIdVerified), nameof(MusicBrainzId))]
    public class Artist
    {
        [Key]
        public int ArtistId { get; set; }

        [StringLength(255)]
        public string Name { get; set; }

        [StringLength(250)]
        public string Image { get; set; }

        public int? FesticketId { get; set; }

        [StringLength(50)]
        public string SpotifyId { get; set; }

        public bool? SpotifyIdVerified { get; set; }

        public DateTime? DateVerified { get; set; }

        [StringLength(50)]
        public string VerifiedByUserId { get; set; }

        [StringLength(25)]
        public string SoundCloudId { get; set; }

        [StringLength(40)]
        public string MusicBrainzId { get; set; }

        /// <summary>
        /// These flags are nullable, so null stays distinct from a stored false.
        /// </summary>
        public bool? SpotifyURLAvailable { get; set; }
        public bool? ReleasesMatched { get; set; }
        public bool? LabelMatched { get; set; }

        [StringLength(2)]
        public string Country { get; set; }

        [StringLength(75)]
        public string Label { get; set; }

        /// <summary>
        /// This is non-nullable, so a new artist starts at 0 until it is set.
        /// </summary>
        public int ReleaseTotal { get; set; }

        public DateTime? ReleaseTotalLastUpdated { get; set; }

    }
}
