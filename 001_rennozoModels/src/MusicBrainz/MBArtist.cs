/*
 * Artist fields from a MusicBrainz result, including its integer score.
 */
namespace rennozo.Models.MusicBrainz;

public class MBArtist
{
    public string Id { get; set; }
    public string Name { get; set; }
    public string Type { get; set; }
    public string Country { get; set; }
    public int Score { get; set; }
}
