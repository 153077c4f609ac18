/*
 * Per-user settings row: nullable bool toggles, culture and time zone strings, clean-up period
 * settings, exclusion lists stored as strings, and a collection of UserReleaseFilter rows.
 */
namespace rennozo.Models.Entities
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using Newtonsoft.Json;

    public class UserConfig
    {
        /// <summary>
        /// The key, ArtistType, AddReleaseType and UserId are JsonIgnore, so serialized settings
        /// omit them.
        /// </summary>
        [Key]
        [JsonIgnore]
        public int UserConfigId { get; set; }
        [JsonIgnore]
        public int? ArtistType { get; set; }
        public bool? AddToPlaylist { get; set; }
        public bool? SearchSavedTracks { get; set; }
        public bool? SearchPlaylists { get; set; }
        public bool? NewUser { get; set; }
        public double AppVersion { get; set; }
        [StringLength(10)]
        public string CultureInfo { get; set; }
        [StringLength(40)]
        public string TimeZone { get; set; }
        [JsonIgnore]
        public int? AddReleaseType { get; set; }
        public bool? FollowAddedArtists { get; set; }
        public bool? CleanUpPlaylistTracks { get; set; }
        /// <summary>
        /// The clean-up period is split into a count here and a one-character CleanUpPeriodType
        /// qualifying it.
        /// </summary>
        public int CleanUpPeriodValue { get; set; }
        [StringLength(1)]
        public string CleanUpPeriodType { get; set; }
        public DateTime? LastSyncDate { get; set; }
        /// <summary>
        /// Both exclusion lists are single bounded strings of 100 and 50 characters, not child
        /// tables.
        /// </summary>
        [StringLength(100)]
        public string ExcludedNotificationTypes { get; set; }
        [StringLength(50)]
        public string ExcludedReleaseTypes { get; set; }
        public bool? IgnoreRepeatSingleTracks { get; set; }
        public bool ExcludeFollowedArtistsFromLabelPlaylistFilters { get; set; }
        [StringLength(100)]
        public string FestivalCountries { get; set; }
        [JsonIgnore]
        public string UserId { get; set; }
        /// <summary>
        /// Each UserReleaseFilter's back-navigation is JsonIgnore, so filters serialize inside the
        /// config without a cycle.
        /// </summary>
        public virtual ICollection<UserReleaseFilter> UserReleaseFilters { get; set; }
    }
}
