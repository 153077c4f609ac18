/*
 * A festival plus its headliner, stage and other artist lists, with a derived artist count.
 */
using System;
using rennozo.Models.Entities;
using System.Collections.Generic;
using System.Linq;

namespace rennozo.Models.Festivals
{
    public class FullFestival
    {
        public Festival Festival { get; set; }
        public List<BasicFestivalArtist> Headliners { get; set; }
        public List<BasicFestivalArtist> StageArtists { get; set; }
        public List<BasicFestivalArtist> OtherArtists { get; set; }

        /// <summary>
        /// With no stage artists, this returns the headliner count without deduplication. Otherwise
        /// it counts distinct ArtistIds among stage artists only; for example, ids 3, 3, 7 give 2.
        /// Both lists must be non-null.
        /// </summary>
        public int ArtistCount 
        {
            get 
            {
                if(StageArtists.Count == 0) return Headliners.Count;
                return StageArtists.GroupBy(g => g.ArtistId).Select(s => s.First()).Count();
            } 
        }

    }
}
