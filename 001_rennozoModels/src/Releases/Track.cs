/*
 * A track's name, duration, track number and a repeat flag.
 */
namespace rennozo.Models.Releases;

public class Track
{
    public string Name { get; set; }
    public int Duration { get; set; }
    public int TrackNumber { get; set; }
    public bool Repeat { get; set; }
}
