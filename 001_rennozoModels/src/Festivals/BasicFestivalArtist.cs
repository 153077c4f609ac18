/*
 * Small festival artist summary with an optional stage date and an external service id.
 */
using System;

namespace rennozo.Models.Festivals
{
    public class BasicFestivalArtist
    {
        public int ArtistId { get; set; }
        public string Name { get; set; }
        public string Image { get; set; }
        public DateTime? FestivalStageDate { get; set; }
        public string SpotifyId { get; set; }
    }
}
