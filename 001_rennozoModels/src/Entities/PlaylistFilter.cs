/*
 * One filter rule attached to a Playlist through PlaylistId, typed by the integers
 * PlaylistFilterType and NameMatchType, with a required display name and optional provider artist
 * id.
 */
namespace rennozo.Models.Entities
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using Newtonsoft.Json;

    public class PlaylistFilter
    {
        [Key]
        public int PlaylistFilterId { get; set; }
        public int PlaylistFilterType { get; set; }
        [Required]
        public string DisplayName { get; set; }
        public int FKId { get; set; }
        [StringLength(50)]
        public string ProviderArtistId { get; set; }
        public int NameMatchType { get; set; }
        public DateTime DateAdded { get; set; }
        public int PlaylistId { get; set; }
        /// <summary>
        /// JsonIgnore stops a serialized Playlist from looping back through each filter; Image
        /// below is NotMapped and never stored.
        /// </summary>
        [JsonIgnore]
        public virtual Playlist Playlist { get; set; }
        [NotMapped]
        public string Image { get; set; }
    }
}
