/*
 * Three linked entities for release groups, their individual releases and per-user notices about a
 * group. UpcomingReleaseGroup belongs to an Artist through ArtistId and owns UpcomingRelease rows
 * through UpcomingReleaseGroupId; each UpcomingRelease is one dated edition with its own format,
 * country and status. UpcomingReleaseGroupNotification ties a group to an ApplicationUser and
 * records whether and when it was sent. Group and release both carry an indexed MusicBrainzId, and
 * each row has DateAdded and a DeleteFlag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;

namespace rennozo.Models.Entities
{
    [Index(nameof(MusicBrainzId))]
    public class UpcomingRelease
    {
        [Key]
        public int UpcomingReleaseId { get; set; }

        [StringLength(40)]
        public string MusicBrainzId { get; set; }

        [DisplayFormat(DataFormatString = "{0:dd-MM-yyyy}", ApplyFormatInEditMode = true)]
        [DataType(DataType.Date)]
        public DateTime ReleaseDate { get; set; }

        [StringLength(20)]
        public string Status { get; set; }

        [StringLength(500)]
        public string Title { get; set; }

        [StringLength(50)]
        public string Disambiguation { get; set; }

        public int NumberOfTracks { get; set; }

        [StringLength(20)]
        public string Format { get; set; }

        /// <summary>
        /// Two characters only, so Country holds a short code, not a country name.
        /// </summary>
        [StringLength(2)]
        public string Country { get; set; }

        [StringLength(250)]
        public string ArtworkLarge { get; set; }

        [StringLength(250)]
        public string ArtworkSmall { get; set; }

        [DataType(DataType.Date)]
        public DateTime DateAdded { get; set; }

        public bool DeleteFlag { get; set; }

        /// <summary>
        /// Hidden from JSON together with the navigation below, so serializing a group with its
        /// UpcomingReleases does not recurse back into the group.
        /// </summary>
        [JsonIgnore]
        public int UpcomingReleaseGroupId { get; set; }

        [JsonIgnore]
        public virtual UpcomingReleaseGroup UpcomingReleaseGroup { get; set; }
    }

    [Index(nameof(MusicBrainzId))]
    public class UpcomingReleaseGroup
    {
        [Key]
        public int UpcomingReleaseGroupId { get; set; }

        [StringLength(40)]
        public string MusicBrainzId { get; set; }

        [StringLength(15)]
        public string ReleaseType { get; set; }

        [StringLength(500)]
        public string Title { get; set; }

        [DisplayFormat(DataFormatString = "{0:dd-MM-yyyy}", ApplyFormatInEditMode = true)]
        [DataType(DataType.Date)]
        public DateTime FirstReleaseDate { get; set; }

        public int NumberOfTracks { get; set; }

        [StringLength(250)]
        public string ArtworkLarge { get; set; }

        [StringLength(250)]
        public string ArtworkSmall { get; set; }

        [DataType(DataType.Date)]
        public DateTime DateAdded { get; set; }

        public bool DeleteFlag { get; set; }

        /// <summary>
        /// ArtistId is JsonIgnore but the Artist navigation is not, so a serialized group carries
        /// the artist object when it is loaded.
        /// </summary>
        [JsonIgnore]
        public int ArtistId { get; set; }

        public virtual Artist Artist { get; set; }

        public virtual ICollection<UpcomingRelease> UpcomingReleases { get; set; }
    }

    /// <summary>
    /// Indexed on Sent, suiting queries for rows not yet sent.
    /// </summary>
    [Index(nameof(Sent))]
    public class UpcomingReleaseGroupNotification
    {
        [Key]
        public int UpcomingReleaseGroupNotificationId { get; set; }

        public bool Sent { get; set; }

        /// <summary>
        /// Nullable, so unsent rows can leave the date empty.
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:dd-MM-yyyy}", ApplyFormatInEditMode = true)]
        [DataType(DataType.Date)]
        public DateTime? DateSent { get; set; }

        /// <summary>
        /// UserId is hidden from JSON while the User navigation below is not.
        /// </summary>
        [JsonIgnore]
        public string UserId { get; set; }

        public virtual ApplicationUser User { get; set; }

        public int UpcomingReleaseGroupId { get; set; }

        public virtual UpcomingReleaseGroup UpcomingReleaseGroup { get; set; }
    }
}
