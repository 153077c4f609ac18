/*
 * The feedback text must be set and validates to at most 500 characters.
 */
using System.ComponentModel.DataAnnotations;

namespace rennozo.Models.Requests;

public class FeedbackRequest
{
    [Required]
    [StringLength(500)]
    public required string FeedbackMsg { get; set; }
    public string UserEmail { get; set; }
}
