/*
 * A single free-text query from the website search.
 */
namespace rennozo.Models.Requests;

public class WebsiteSearchRequest
{
    public string Query { get; set; }
}
