/*
 * Pairs a list of artist search results with a list of genres; both lists start empty.
 */
using rennozo.Models.Artists;
using rennozo.Models.Entities;

namespace rennozo.Models.Responses;

public class SearchGenresResponse
{
    public List<SearchArtist> Artists { get; set; } = new List<SearchArtist>();
    public List<Genre> Genres { get; set; } = new List<Genre>();
}
