/*
 * A festival with its headliners and stage artists as BasicArtist lists, with the same derived
 * artist count as FullFestival.
 */
using System;
using rennozo.Models.Artists;
using rennozo.Models.Entities;
using System.Collections.Generic;
using System.Linq;

namespace rennozo.Models.Festivals
{
    public class UserFestivalChartResult
    {
        public Festival Festival { get; set; }
        public List<BasicArtist> Headliners { get; set; }
        public List<BasicArtist> StageArtists { get; set; }
        public int ArtistCount
        {
            get
            {
                if (StageArtists.Count == 0) return Headliners.Count;
                return StageArtists.GroupBy(g => g.ArtistId).Select(s => s.First()).Count();
            }
            // Assignments are discarded, so each read recomputes the count from the lists.
            set
            {
            }
        }
    }
}
