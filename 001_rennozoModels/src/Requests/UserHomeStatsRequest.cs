/*
 * Carries the client app version as a double.
 */
namespace rennozo.Models.Requests;

public class UserHomeStatsRequest
{
    public double AppVersion { get; set; }
}
