/*
 * Log row of how many releases a search found for one label, stamped with DateLogged, which is
 * indexed for date-range queries.
 */
namespace rennozo.Models.Entities
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using Microsoft.EntityFrameworkCore;

    [Index(nameof(DateLogged))]
    public class LabelReleaseSearchLog
    {
        [Key]
        public int LabelReleaseSearchLogId { get; set; }
        public int ReleaseCount { get; set; }
        [DisplayFormat(DataFormatString = "{0:dd-MM-yyyy}", ApplyFormatInEditMode = true)]
        public DateTime DateLogged { get; set; }
        public int LabelId { get; set; }
        public virtual Label Label { get; set; }
    }
}
