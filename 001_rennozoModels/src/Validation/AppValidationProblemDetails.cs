/*
 * Maps each field name to its error messages, starting from an empty dictionary.
 */
namespace rennozo.Models.Validation;

public class AppValidationProblemDetails
{
    public IDictionary<string, string[]> Errors { get; set; } = new Dictionary<string, string[]>();
}
