/*
 * Declares an empty class with no members.
 */
namespace rennozo.Models.Festivals;

public class WebsiteFestival
{
}
