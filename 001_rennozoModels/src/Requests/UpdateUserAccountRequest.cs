/*
 * The email is required and must pass address-format validation; the trial, culture and time zone
 * fields carry no validation attributes.
 */
using System.ComponentModel.DataAnnotations;

namespace rennozo.Models.Requests;

public class UpdateUserAccountRequest
{
    [Required]
    [EmailAddress]
    public string Email { get; set; }
    public bool StartFreeTrial { get; set; }
    public string CultureInfo { get; set; }
    public string TimeZone { get; set; }
}
