/*
 * Plain data for one cloud image: its source, width, placement, coordinates, speed and opacity,
 * with no behaviour.
 */
namespace valraNix.Models
{
    public class Cloud
    {
        public string Source { get; set; }
        public int Width { get; set; }
        public string Position { get; set; }
        public int XPosition { get; set; }
        public int YPosition { get; set; }
        public int Speed { get; set; }
        public double Opacity { get; set; }
    }
}
