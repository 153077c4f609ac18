/*
 * Marker message with only the inherited snackbar text and type.
 */
namespace valraNix.Messages
{
    public class RefreshPlaylistsMessage: AppMessage
    {
    }
}
