/*
 * Temporary store of a user's access and refresh tokens for a named external provider.
 */
namespace rennozo.Models.Entities
{
    using System.ComponentModel.DataAnnotations;

    public class TempExternalAccessToken
    {
        [Key]
        public int Id { get; set; }
        [StringLength(50)]
        public string UserId { get; set; }
        [StringLength(25)]
        public string Provider { get; set; }
        [StringLength(255)]
        public string ExternalAccessToken { get; set; }
        [StringLength(255)]
        public string ExternalRefreshToken { get; set; }
        /// <summary>
        /// The expiry is a string of up to 50 characters, so it must be parsed before any date
        /// comparison.
        /// </summary>
        [StringLength(50)]
        public string ExternalTokenExpiryDate { get; set; }
    }
}
