/*
 * Declares an empty class with no fields or members.
 */
namespace rennozo.Models.Artists;

public class ArtistsFilter
{
}
