/*
 * The email and comment must be set at construction and pass validation, with the comment capped
 * at 500 characters; platform and reason are nullable.
 */
using System.ComponentModel.DataAnnotations;

namespace rennozo.Models.Requests;

public class UserDeletionRequest
{
    public string? Platform { get; set; }
    public string? Reason { get; set; }
    [Required]
    public required string Email { get; set; }
    [Required]
    [StringLength(500)]
    public required string Comment { get; set; }
}
