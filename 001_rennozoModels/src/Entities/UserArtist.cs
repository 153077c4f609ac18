/*
 * Per-user artist record for a provider, with a provider artist id, optional SongkickId, follow
 * state and soft-delete flag; Image and Selected are in-memory only.
 */
namespace rennozo.Models.Entities
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using Microsoft.EntityFrameworkCore;

    /// <summary>
    /// Composite index on ProviderArtistId, Follows and DeleteFlag, leading with the provider id.
    /// </summary>
    [Index(nameof(ProviderArtistId), nameof(Follows), nameof(DeleteFlag))]
    public class UserArtist
    {
        [Key]
        public int UserArtistId { get; set; }
        public int Provider { get; set; }
        [StringLength(50)]
        public string ProviderArtistId { get; set; }
        [StringLength(20)]
        public string SongkickId { get; set; }
        [StringLength(255)]
        public string Name { get; set; }
        public bool Follows { get; set; }
        public DateTime DateAdded { get; set; }
        public bool AddedByUser { get; set; }
        public bool DeleteFlag { get; set; }
        /// <summary>
        /// Nullable unlike DeleteFlag, so null, true and false are three distinct states.
        /// </summary>
        public bool? Disabled { get; set; }
        [NotMapped]
        public string Image { get; set; }
        [NotMapped]
        public bool Selected { get; set; }
        public string UserId { get; set; }
        public virtual ApplicationUser User { get; set; }
    }
}
