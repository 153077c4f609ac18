/*
 * Email, culture, time zone and API token sent when setting up an existing user.
 */
using rennozo.Models.Authentication;

namespace rennozo.Models.Requests;

public class ExistingUserSetupRequest
{
    public string Email { get; set; }
    public string CultureInfo { get; set; }
    public string TimeZone { get; set; }
    public APIToken ApiToken { get; set; }
}
