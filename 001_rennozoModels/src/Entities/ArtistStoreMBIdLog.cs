/*
 * A log row recording, per SpotifyId and time, whether the MBId store succeeded. The composite
 * index leads with SpotifyId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Microsoft.EntityFrameworkCore;

namespace rennozo.Models.Entities
{
    [Index(nameof(SpotifyId), nameof(DateLogged), nameof(Success))]

    public class ArtistStoreMBIdLog
    {
        [Key]
        public int ArtistStoreMBIdLogId { get; set; }

        [StringLength(50)]
        public string SpotifyId { get; set; }

        public DateTime DateLogged { get; set; }

        public bool Success { get; set; }
    }
}
