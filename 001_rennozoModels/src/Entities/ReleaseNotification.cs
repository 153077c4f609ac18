/*
 * Links a Release to a user, optionally tied to a Playlist, with Sent and DateSent recording
 * delivery.
 */
namespace rennozo.Models.Entities
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using Microsoft.EntityFrameworkCore;

    /// <summary>
    /// Indexed on Sent then DeleteFlag, suiting lookups that filter on both.
    /// </summary>
    [Index(nameof(Sent), nameof(DeleteFlag))]
    public class ReleaseNotification
    {
        [Key]
        public int ReleaseNotificationId { get; set; }
        public bool Sent { get; set; }
        [DisplayFormat(DataFormatString = "{0:dd-MM-yyyy}", ApplyFormatInEditMode = true)]
        [DataType(DataType.Date)]
        public DateTime? DateSent { get; set; }
        public bool DeleteFlag { get; set; }
        public string UserId { get; set; }
        public virtual ApplicationUser User { get; set; }
        public int ReleaseId { get; set; }
        public virtual Release Release { get; set; }
        /// <summary>
        /// Nullable, so EF Core treats the Playlist relationship as optional.
        /// </summary>
        public int? PlaylistId { get; set; }
        public virtual Playlist Playlist { get; set; }
    }
}
