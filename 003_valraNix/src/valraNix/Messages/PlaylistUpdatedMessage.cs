/*
 * Message carrying a Playlist entity, with inherited snackbar text and type.
 */
using rennozo.Models.Entities;

namespace valraNix.Messages
{
    public class PlaylistUpdatedMessage : AppMessage
    {
        public Playlist Playlist { get; set; }
    }
}
