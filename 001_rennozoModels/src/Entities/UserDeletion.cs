/*
 * Record of a user account deletion, looked up by an indexed Guid, holding the user's provider
 * name, platform, counts and settings as plain values plus request and deletion dates.
 */
namespace rennozo.Models.Entities
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using Microsoft.EntityFrameworkCore;

    [Index(nameof(Guid))]
    public class UserDeletion
    {
        [Key]
        public int UserDeletionId { get; set; }
        public Guid Guid { get; set; }
        /// <summary>
        /// UserId is a plain string with no navigation property, so this row does not load an
        /// ApplicationUser.
        /// </summary>
        [StringLength(50)]
        public string UserId { get; set; }
        [StringLength(50)]
        public string ProviderUsername { get; set; }
        /// <summary>
        /// Nullable dates, so a request can be stored before DateDeleted is known.
        /// </summary>
        [DataType(DataType.Date)]
        public DateTime? DateRequested { get; set; }
        [DataType(DataType.Date)]
        public DateTime? DateDeleted { get; set; }
        [StringLength(10)]
        public string Platform { get; set; }
        [StringLength(500)]
        public string Comment { get; set; }
        [DisplayFormat(DataFormatString = "{0:dd-MM-yyyy}", ApplyFormatInEditMode = true)]
        [DataType(DataType.Date)]
        public DateTime? DateRegistered { get; set; }
        public int TotalArtistCount { get; set; }
        public int FollowedArtistCount { get; set; }
        public int NotificationCount { get; set; }
        public bool AddToPlaylist { get; set; }
        public bool SearchSavedTracks { get; set; }
        [StringLength(2)]
        public string Country { get; set; }
        public bool DeleteFlag { get; set; }
    }
}
