/*
 * Declares an empty class with no members.
 */
namespace rennozo.Models.Globalization;

public class Country
{
}
