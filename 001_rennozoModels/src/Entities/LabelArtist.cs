/*
 * Joins a Spotify artist id and an ArtistId to a Label, with its own add date and soft-delete
 * flag.
 */
namespace rennozo.Models.Entities
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using Microsoft.EntityFrameworkCore;
    using Newtonsoft.Json;

    [Index(nameof(SpotifyId))]
    public class LabelArtist
    {
        [Key]
        public int LabelArtistId { get; set; }
        [StringLength(50)]
        public string SpotifyId { get; set; }
        [DisplayFormat(DataFormatString = "{0:dd-MM-yyyy}", ApplyFormatInEditMode = true)]
        [DataType(DataType.Date)]
        public DateTime DateAdded { get; set; }
        public bool DeleteFlag { get; set; }
        public int ArtistId { get; set; }
        /// <summary>
        /// The foreign key and the Label navigation are both JsonIgnore, so serializing a Label
        /// with its Artists does not loop back.
        /// </summary>
        [JsonIgnore]
        public int LabelId { get; set; }
        [JsonIgnore]
        public virtual Label Label { get; set; }
    }
}
