/*
 * A log row recording a release lookup for a SpotifyId: its search type, the release count and
 * when it was logged.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Microsoft.EntityFrameworkCore;

namespace rennozo.Models.Entities
{
    [Index(nameof(SpotifyId), nameof(DateLogged))]

    public class ArtistReleaseSearchLog
    {
        [Key]
        public int ArtistReleaseSearchLogId { get; set; }

        [StringLength(50)]
        public string SpotifyId { get; set; }

        public int SearchType { get; set; }

        public int ReleaseCount { get; set; }

        /// <summary>
        /// The format only shapes display and edit rendering; the stored value keeps its full date
        /// and time.
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:dd-MM-yyyy}", ApplyFormatInEditMode = true)]
        public DateTime DateLogged { get; set; }
    }
}
