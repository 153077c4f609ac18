/*
 * Result of reading a festival poster: text fragments with their surrounding text, and lines split
 * into artist names.
 */
using System.Collections.Generic;

namespace rennozo.Models.Festivals
{
    public class FestivalPosterAnalysisResult
    {
        /// <summary>
        /// Both lists start empty so callers can add to them at once.
        /// </summary>
        public List<FestivalPosterText> Text { get; set; } = new List<FestivalPosterText>();

        public List<FestivalPosterLine> Lines { get; set; } = new List<FestivalPosterLine>();
    }

    public class FestivalPosterLine
    {
        public List<string> Artists { get; set; } = new List<string>();
    }

    public class FestivalPosterText
    {
        public string Value { get; set; }

        /// <summary>
        /// Not initialized, so these can be null.
        /// </summary>
        public List<string> TextBefore { get; set; }

        public List<string> TextAfter { get; set; }
    }
}
