/*
 * Declares an empty class with no members.
 */
namespace rennozo.Models.Stats;

public class DailyStats
{
}
