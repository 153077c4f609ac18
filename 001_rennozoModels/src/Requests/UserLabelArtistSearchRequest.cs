/*
 * A label name and a search term for finding that label's artists.
 */
namespace rennozo.Models.Requests;

public class UserLabelArtistSearchRequest
{
    public string LabelName { get; set; }
    public string SearchTerm { get; set; }
}
