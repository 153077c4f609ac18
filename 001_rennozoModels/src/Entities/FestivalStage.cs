/*
 * A festival stage with a name, an optional date and position, optionally tied to a Festival and
 * indexed by FesticketId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Microsoft.EntityFrameworkCore;

namespace rennozo.Models.Entities
{
    [Index(nameof(FesticketId))]
    public class FestivalStage
    {
        [Key]
        public int FestivalStageId { get; set; }

        public int FesticketId { get; set; }

        [StringLength(100)]
        public string Name { get; set; }

        /// <summary>
        /// Null when no date is stored.
        /// </summary>
        public DateTime? Date { get; set; }

        public int? Position { get; set; }

        public int? FestivalId { get; set; }
        public virtual Festival Festival { get; set; }
    }
}
