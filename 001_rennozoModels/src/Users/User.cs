/*
 * Declares an empty class with no members.
 */
namespace rennozo.Models.Users;

public class User
{
}
