/*
 * Registration details. The email must be present, the email-verified and terms flags are marked
 * required, and the name, client, redirect, culture and time zone values are nullable.
 */
using System.ComponentModel.DataAnnotations;

namespace rennozo.Models.Requests
{
    public class UserRegistrationRequest
    {
        public string? Name { get; set; }
        [Required]
        public string Email { get; set; }
        [Required]
        public bool EmailVerified { get; set; }
        [Required]
        public bool AgreeToTerms { get; set; }

        public string? ClientId { get; set; }
        public string? RedirectUri { get; set; }
        public string? CultureInfo { get; set; }
        public string? TimeZone { get; set; }
    }
}
