/*
 * Release notification totals, overall and for the user with the most.
 */
namespace rennozo.Models.Notifications;

public class ReleaseNotificationStats
{
    public int UserTotal { get; set; }
    public int NotificationTotal { get; set; }
    public int HighestUserNotificationTotal { get; set; }
}
