/*
 * An email checked for address format, whether to send a verification code, and the code entered.
 */
using System.ComponentModel.DataAnnotations;

namespace rennozo.Models.Requests;

public class ValidateEmailAddressRequest
{
    [EmailAddress]
    public string Email { get; set; }
    public bool SendVerificationCode { get; set; }
    public string VerificationCode { get; set; }
}
