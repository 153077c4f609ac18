/*
 * A user feedback message with sent and reply dates, a reply flag, a delete flag and a link to the
 * sending user.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace rennozo.Models.Entities
{
    public class Feedback
    {
        [Key]
        public int FeedbackId { get; set; }

        [StringLength(500)]
        public string FeedbackMsg { get; set; }

        /// <summary>
        /// DataType.Date and the dd-MM-yyyy format steer UI rendering only; the column still stores
        /// a nullable DateTime.
        /// </summary>
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:dd-MM-yyyy}", ApplyFormatInEditMode = true)]
        public DateTime? DateSent { get; set; }

        public bool Replied { get; set; }

        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:dd-MM-yyyy}", ApplyFormatInEditMode = true)]
        public DateTime? DateReplied { get; set; }

        public bool DeleteFlag { get; set; }

        /// <summary>
        /// These JsonIgnore attributes come from Newtonsoft.Json, so only that serializer hides the
        /// user link.
        /// </summary>
        [JsonIgnore]
        public string UserId { get; set; }
        [JsonIgnore]
        public virtual ApplicationUser User { get; set; }
    }
}
