/*
 * One track of a Release, linked by ReleaseId and numbered by TrackNumber.
 */
namespace rennozo.Models.Entities
{
    using System.ComponentModel.DataAnnotations;
    using Newtonsoft.Json;

    public class ReleaseTrack
    {
        [Key]
        public int ReleaseTrackId { get; set; }
        [StringLength(50)]
        public string ProviderTrackId { get; set; }
        [StringLength(100)]
        public string Name { get; set; }
        public int TrackNumber { get; set; }
        /// <summary>
        /// JsonIgnore on both link members keeps a serialized Release's tracks from pointing back
        /// to it.
        /// </summary>
        [JsonIgnore]
        public int ReleaseId { get; set; }
        [JsonIgnore]
        public virtual Release Release { get; set; }
    }
}
