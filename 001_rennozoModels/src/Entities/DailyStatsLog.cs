/*
 * A timestamped snapshot row holding one DailyStats value, indexed by Created.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Microsoft.EntityFrameworkCore;

namespace rennozo.Models.Entities
{
    [Index(nameof(Created))]
    public class DailyStatsLog
    {
        [Key]
        public int DailyStatsLogId { get; set; }

        public DateTime Created { get; set; }

        /// <summary>
        /// The initializer means a newly built log never starts with a null DailyStats.
        /// </summary>
        public Stats.DailyStats DailyStats { get; set; } = new Stats.DailyStats();
    }
}
