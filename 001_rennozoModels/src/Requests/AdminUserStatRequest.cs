/*
 * Selects which type of admin user statistic is requested.
 */
using rennozo.Models.Enums;

namespace rennozo.Models.Requests;

public class AdminUserStatRequest
{
    public AdminUserStatRequestType Type { get; set; }
}
