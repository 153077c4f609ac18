/*
 * Declares an empty response class with no members.
 */
namespace rennozo.Models.Responses;

public class UpdateUserConfigResponse
{
}
