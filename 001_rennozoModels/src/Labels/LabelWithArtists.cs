/*
 * Pairs a label name with its artists, a list that starts empty.
 */
using rennozo.Models.Artists;

namespace rennozo.Models.Labels
{
    public class LabelWithArtists
    {
        public string Name { get; set; }
        public List<BasicArtist> Artists { get; set; } = new List<BasicArtist>();
    }
}
