/*
 * Adds nothing to UpdateUserAccountRequest and only gives that request type a second name.
 */
using rennozo.Models.Requests;

namespace rennozo.Models.Users;

public class UserAccountDetails : UpdateUserAccountRequest
{
}
