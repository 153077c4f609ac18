/*
 * Entity Framework Core entity for a dated trial tied to a Spotify username and email rather than
 * to a user row.
 */
namespace rennozo.Models.Entities
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using Microsoft.EntityFrameworkCore;

    /// <summary>
    /// Composite index leading with Start; it helps filters on Start, but not on End or Ended
    /// alone.
    /// </summary>
    [Index(nameof(Start), nameof(End), nameof(Ended))]
    public class FreeTrial
    {
        [Key]
        public int FreeTrialId { get; set; }
        [StringLength(25)]
        public string Name { get; set; }
        [StringLength(50)]
        public string Description { get; set; }
        [DisplayFormat(DataFormatString = "{0:dd-MM-yyyy}", ApplyFormatInEditMode = true)]
        public DateTime Start { get; set; }
        [DisplayFormat(DataFormatString = "{0:dd-MM-yyyy}", ApplyFormatInEditMode = true)]
        public DateTime End { get; set; }
        public bool Ended { get; set; }
        public bool EndedByUser { get; set; }
        /// <summary>
        /// Non-nullable, so it holds DateTime.MinValue unless set; read EndedByUser first.
        /// </summary>
        public DateTime DateEndedByUser { get; set; }
        [Required]
        [StringLength(50)]
        public string SpotifyUsername { get; set; }
        [Required]
        [StringLength(100)]
        public string EmailAddress { get; set; }
        public bool NotifiedEnding { get; set; }
    }
}
