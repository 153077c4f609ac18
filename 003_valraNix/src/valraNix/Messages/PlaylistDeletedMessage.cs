/*
 * Message carrying the integer id of one playlist.
 */
namespace valraNix.Messages
{
    public class PlaylistDeletedMessage : AppMessage
    {
        public int PlaylistId { get; set; }
    }
}
