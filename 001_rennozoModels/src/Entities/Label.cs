/*
 * Record label entity keyed by LabelId that owns LabelArtist rows through their LabelId foreign
 * key.
 */
namespace rennozo.Models.Entities
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using Microsoft.EntityFrameworkCore;

    /// <summary>
    /// One composite index on Name, LabelCode and MusicBrainzId, so lookups by LabelCode or
    /// MusicBrainzId alone cannot use its leading column.
    /// </summary>
    [Index(nameof(Name), nameof(LabelCode), nameof(MusicBrainzId))]
    public class Label
    {
        [Key]
        public int LabelId { get; set; }
        [StringLength(150)]
        public string Name { get; set; }
        [StringLength(40)]
        public string MusicBrainzId { get; set; }
        [StringLength(25)]
        public string LabelCode { get; set; }
        [DisplayFormat(DataFormatString = "{0:dd-MM-yyyy}", ApplyFormatInEditMode = true)]
        public DateTime DateAdded { get; set; }
        public int ArtistCount { get; set; }
        public bool DeleteFlag { get; set; }
        public virtual ICollection<LabelArtist> Artists { get; set; }
    }
}
