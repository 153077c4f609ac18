/*
 * Counts of users, users without a registration, and user-artist records.
 */
namespace rennozo.Models.Notifications;

public class CheckRegistrationsResult
{
    public int UserCount { get; set; }
    public int NoRegistrationCount { get; set; }
    public int UserArtistCount { get; set; }
}
