/*
 * Lookup entity of named genres keyed by GenreId.
 */
namespace rennozo.Models.Entities
{
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using Microsoft.EntityFrameworkCore;

    [Index(nameof(GenreId))]
    public class Genre
    {
        [Key]
        public int GenreId { get; set; }
        [Required]
        [StringLength(50)]
        public string Name { get; set; }
        /// <summary>
        /// NotMapped, so Disabled is never stored and is false on every fresh load.
        /// </summary>
        [NotMapped]
        public bool Disabled { get; set; }
    }
}
