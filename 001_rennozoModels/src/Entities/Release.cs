/*
 * Release entity from a music provider, holding artist, title, artwork, label and markets as flat
 * strings, plus ReleaseTrack rows that point back by ReleaseId.
 */
namespace rennozo.Models.Entities
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using Microsoft.EntityFrameworkCore;

    /// <summary>
    /// Composite index leading with ProviderReleaseId; Label here is the string column, not a Label
    /// entity.
    /// </summary>
    [Index(nameof(ProviderReleaseId), nameof(ProviderArtistId), nameof(Label))]
    public class Release
    {
        /// <summary>
        /// No Key attribute; EF Core's naming convention makes ReleaseId the primary key.
        /// </summary>
        public int ReleaseId { get; set; }
        [StringLength(100)]
        public string ProviderReleaseId { get; set; }
        [StringLength(15)]
        public string ReleaseType { get; set; }
        [StringLength(100)]
        public string ProviderArtistId { get; set; }
        /// <summary>
        /// Both provider fields are nullable ints, so a row may carry no provider value.
        /// </summary>
        public int? Provider { get; set; }
        public int? ProviderSource { get; set; }
        [StringLength(255)]
        public string Artist { get; set; }
        [StringLength(500)]
        public string Title { get; set; }
        public int NumberOfTracks { get; set; }
        [StringLength(255)]
        public string Artwork { get; set; }
        [StringLength(75)]
        public string Label { get; set; }
        /// <summary>
        /// Markets live in one string of at most 650 characters, not a child table.
        /// </summary>
        [StringLength(650)]
        public string AvailableMarkets { get; set; }
        [DisplayFormat(DataFormatString = "{0:dd-MM-yyyy}", ApplyFormatInEditMode = true)]
        [DataType(DataType.Date)]
        public DateTime DateReleased { get; set; }
        [DisplayFormat(DataFormatString = "{0:dd-MM-yyyy}", ApplyFormatInEditMode = true)]
        [DataType(DataType.Date)]
        public DateTime DateAdded { get; set; }
        public bool DeleteFlag { get; set; }
        public virtual ICollection<ReleaseTrack> ReleaseTracks { get; set; }
    }
}
