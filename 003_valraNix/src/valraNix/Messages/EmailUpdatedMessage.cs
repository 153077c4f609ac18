/*
 * Message carrying the new email address string plus snackbar fields.
 */
namespace valraNix.Messages
{
    public class EmailUpdatedMessage : AppMessage
    {
        public string NewEmailAddress { get; set; }
    }
}
