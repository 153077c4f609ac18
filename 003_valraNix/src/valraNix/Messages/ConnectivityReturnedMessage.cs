/*
 * Message flag for internet presence; NetworkConnectivityHelper sends it with true.
 */
namespace valraNix.Messages
{
    public class ConnectivityReturnedMessage : AppMessage
    {
        public bool HasInternet { get; set; }
    }
}
