/*
 * Stored refresh token for an ApplicationUser, with audit fields for creation, revocation and
 * replacement, and read-only properties that derive its state.
 */
namespace rennozo.Models.Entities
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using Newtonsoft.Json;

    public class RefreshToken
    {
        [Key]
        [JsonIgnore]
        public int RefreshTokenId { get; set; }

        [Required]
        public string Token { get; set; }

        [Required]
        [StringLength(25)]
        public string ClientId { get; set; }

        public DateTime Expires { get; set; }
        public DateTime Created { get; set; }
        public string CreatedByIp { get; set; }
        public DateTime? Revoked { get; set; }
        public string RevokedByIp { get; set; }
        public string ReplacedByToken { get; set; }
        public string ReasonRevoked { get; set; }
        /// <summary>
        /// Recomputed on each read against UtcNow, so Expires must be UTC; with Expires at 10:00
        /// UTC, IsExpired is true from 10:00 exactly because of &gt;=.
        /// </summary>
        public bool IsExpired => DateTime.UtcNow >= Expires;
        public bool IsRevoked => Revoked.HasValue;
        public bool IsActive => !IsRevoked && !IsExpired;

        public string UserId { get; set; }

        public virtual ApplicationUser User { get; set; }
    }
}
