/*
 * Identity user entity extended with profile, device registration, account disabling, password
 * reset and subscription billing fields, and stored by Entity Framework Core. Nullable flags and
 * dates can stay unset instead of being false or zero, while the plain bool and DateTime fields
 * always hold a value. JSON output leaves out the password hash and the navigation properties.
 */
using System;
using Microsoft.AspNetCore.Identity;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;

namespace rennozo.Models.Entities
{
    /// <summary>
    /// Database index on Country for country-based queries; the value itself is capped at two
    /// characters.
    /// </summary>
    [Index(nameof(Country))]
    public class ApplicationUser : IdentityUser
    {
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:yyyy-MM-dd}", ApplyFormatInEditMode = true)]
        public DateTime DateOfBirth { get; set; }

        [DataType(DataType.DateTime)]
        public DateTime DateRegistered { get; set; }

        [StringLength(2)]
        public string Country { get; set; }

        public string DisplayName { get; set; }

        public int? FailedAccessTokenCount { get; set; }

        public bool? DeviceRegistered { get; set; }

        [DataType(DataType.DateTime)]
        public DateTime? DateDeviceRegistered { get; set; }
     
        [DataType(DataType.DateTime)]
        public DateTime? DateDeviceUnregistered { get; set; }

        public bool? Disabled { get; set; }

        [DataType(DataType.DateTime)]
        public DateTime? DateDisabled { get; set; }

        [DataType(DataType.DateTime)]
        public DateTime? DateReenabled { get; set; }

        public int? RenabledCount { get; set; }

        [StringLength(40)]
        public string PasswordResetToken { get; set; }

        /// <summary>
        /// Not nullable, so users with no pending reset still carry a value, which is DateTime's
        /// default unless one is assigned.
        /// </summary>
        public DateTime PasswordResetTokenExpiryDate { get; set; }

        /// <summary>
        /// Overridden only to add JsonIgnore, which keeps the hash out of Newtonsoft JSON output.
        /// </summary>
        [JsonIgnore]
        public override string PasswordHash { get; set; }

        public bool? Subscribed { get; set; }

        [DataType(DataType.DateTime)]
        public DateTime? SubscriptionExpiryDate { get; set; }

        [StringLength(10)]
        public string SubscriptionBillingCycle { get; set; }

        [StringLength(40)]
        public string StripeSubscriptionId { get; set; }

        [StringLength(40)]
        public string StripeCustomerId { get; set; }

        public bool SubscriptionPaused { get; set; }

        [StringLength(20)]
        public string SubscriptionStatus { get; set; }
 
        public bool SetUpInProgress { get; set; }

        public bool V1User { get; set; }

        public bool AppUser { get; set; }

        public bool WebUser { get; set; }

        /// <summary>
        /// Virtual so EF Core can lazy-load them when proxies are enabled; both are left out of
        /// JSON output.
        /// </summary>
        [JsonIgnore]
        // navigation properties
        public virtual List<RefreshToken> RefreshTokens { get; set; }
        [JsonIgnore]
        public virtual UserConfig UserConfig {get;set;}


    }
}
