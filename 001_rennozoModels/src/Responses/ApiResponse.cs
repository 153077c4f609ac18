/*
 * Response envelope with independent Success and Error flags, and the message, content and problem
 * details as strings.
 */
namespace rennozo.Models.Responses;

public class ApiResponse
{
    public bool Success { get; set; }
    public bool Error { get; set; }
    public string Message { get; set; }
    public string Content { get; set; }
    public string ProblemDetails { get; set; }
}
