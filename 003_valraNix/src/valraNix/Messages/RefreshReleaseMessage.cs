/*
 * Message carrying the integer id of one release plus snackbar fields.
 */
namespace valraNix.Messages
{
    public class RefreshReleaseMessage : AppMessage
    {
        public int ReleaseId { get; set; }
    }
}
