/*
 * Holds a single image URL string.
 */
namespace rennozo.Models.Spotify;

public class Image
{
    public string Url { get; set; }
}
