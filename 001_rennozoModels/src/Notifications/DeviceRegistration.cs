/*
 * A device's platform, handle and tags for notification registration.
 */
namespace rennozo.Models.Notifications
{
    public class DeviceRegistration
    {
        public string Platform { get; set; }
        public string Handle { get; set; }
        public string[] Tags { get; set; }
    }
}
