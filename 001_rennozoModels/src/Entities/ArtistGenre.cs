/*
 * A join entity linking an artist to a genre, with navigations to both rows.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Microsoft.EntityFrameworkCore;

namespace rennozo.Models.Entities
{
    [Index(nameof(ArtistGenreId), nameof(ArtistId), nameof(GenreId))]
    public class ArtistGenre
    {
        [Key]
        public int ArtistGenreId { get; set; }

        public int ArtistId { get; set; }

        [JsonIgnore]
        public virtual Artist Artist { get; set; }

        /// <summary>
        /// System.Text.Json skips GenreId and both navigations, so serialized output carries only
        /// ArtistGenreId and ArtistId.
        /// </summary>
        [JsonIgnore]
        public int GenreId { get; set; }

        [JsonIgnore]
        public virtual Genre Genre { get; set; }

    }
}
