/*
 * Plain data holder that pairs an integer artist id with a name.
 */
namespace rennozo.Models.Artists;

public class BasicArtist
{
    public int ArtistId { get; set; }
    public string Name { get; set; }
}
