/*
 * Message carrying a launch URL and whether the app was running.
 */
namespace valraNix.Messages
{
    public class AppOpenedFromPushMessage : AppMessage
    {
        public string LaunchURL { get; set; }
        public bool AppRunning { get; set; }
    }
}
