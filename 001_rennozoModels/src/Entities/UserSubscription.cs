/*
 * Billing subscription row for a user, holding Stripe subscription and customer ids, cycle,
 * status, dates and cost.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;

namespace rennozo.Models.Entities
{
    /// <summary>
    /// Five-column composite index leading with UserId, so it helps queries that filter by user
    /// first.
    /// </summary>
    [Index(nameof(UserId), nameof(Username), nameof(StripeSubscriptionId), nameof(Status), nameof(BillingCycle))]
    public class UserSubscription
    {
        [Key]
        public int UserSubscriptionId { get; set; }

        [StringLength(40)]
        public string StripeSubscriptionId { get; set; }

        [StringLength(40)]
        public string StripeCustomerId { get; set; }

        [StringLength(100)]
        public string Username { get; set; }

        public DateTime DateCreated { get; set; }

        public DateTime EndDate { get; set; }

        [StringLength(10)]
        public string BillingCycle { get; set; }

        [StringLength(20)]
        public string Status { get; set; }

        public DateTime? DateCancelled { get; set; }

        public bool CancelledByUser { get; set; }

        /// <summary>
        /// Precision(6, 2) allows six digits with two after the point, so the largest cost is
        /// 9999.99.
        /// </summary>
        [Precision(6, 2)]
        public decimal Cost { get; set; }

        [StringLength(3)]
        public string Currency { get; set; }

        /// <summary>
        /// Required yet hidden from JSON; no navigation to ApplicationUser is declared here.
        /// </summary>
        [Required]
        [JsonIgnore]
        public string UserId { get; set; }
    }
}
