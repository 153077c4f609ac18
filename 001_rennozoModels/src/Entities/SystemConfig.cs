/*
 * System-wide switches for release search processing, the artist release search type and
 * MBServerAddress.
 */
namespace rennozo.Models.Entities
{
    using System.ComponentModel.DataAnnotations;

    public class SystemConfig
    {
        [Key]
        public int SystemConfigId { get; set; }
        /// <summary>
        /// Each switch is a nullable bool, so null is a third state distinct from false.
        /// </summary>
        public bool? ProcessFullReleaseSearch { get; set; }
        public bool? ProcessArtistReleaseSearch { get; set; }
        public bool? ProcessArtistReleaseBrowse { get; set; }
        public bool? ProcessLabelReleaseSearch { get; set; }
        public bool? ProcessUserLabelReleaseSearch { get; set; }
        public bool? ReleaseSearchInProgess { get; set; }
        public int ArtistReleaseSearchType { get; set; }
        [StringLength(50)]
        public string MBServerAddress { get; set; }
    }
}
