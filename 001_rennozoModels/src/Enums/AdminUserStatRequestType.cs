/*
 * Declares an enum with no named values.
 */
namespace rennozo.Models.Enums;

public enum AdminUserStatRequestType
{
}
