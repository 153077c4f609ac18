/*
 * Controller and action names for a back link, both nullable.
 */
namespace rennozo.Models.Navigation;

public class BackLink
{
    public string? Controller { get; set; }
    public string? Action { get; set; }
}
