/*
 * Playlist entity owned by an ApplicationUser through UserId, linked to a playlist on an external
 * provider by Provider and ProviderPlaylistId, with its PlaylistFilter rows in Filters.
 */
namespace rennozo.Models.Entities
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using Microsoft.EntityFrameworkCore;

    /// <summary>
    /// Indexed on ProviderPlaylistId so a provider's playlist can be matched to its row without a
    /// scan.
    /// </summary>
    [Index(nameof(ProviderPlaylistId))]
    public class Playlist
    {
        [Key]
        public int PlaylistId { get; set; }
        public int Provider { get; set; }
        [StringLength(50)]
        public string Name { get; set; }
        [StringLength(250)]
        public string Description { get; set; }
        [StringLength(100)]
        public string ProviderPlaylistId { get; set; }
        public bool Public { get; set; }
        public bool Collaborative { get; set; }
        [StringLength(15)]
        public string PlaylistType { get; set; }
        [DisplayFormat(DataFormatString = "{0:dd-MM-yyyy}", ApplyFormatInEditMode = true)]
        [DataType(DataType.Date)]
        public DateTime? DateCreated { get; set; }
        public bool Hidden { get; set; }
        public bool DeleteFlag { get; set; }
        public bool Default { get; set; }
        public string UserId { get; set; }
        public virtual ApplicationUser User { get; set; }
        public virtual ICollection<PlaylistFilter> Filters { get; set; }
    }
}
