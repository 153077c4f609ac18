/*
 * Marker message with no fields beyond the inherited snackbar text and type.
 */
namespace valraNix.Messages
{
    public class DeletionRequestCreatedMessage : AppMessage
    {
    }
}
