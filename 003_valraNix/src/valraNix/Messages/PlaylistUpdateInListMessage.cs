/*
 * Message carrying a Playlist entity, with inherited snackbar text and type.
 */
using rennozo.Models.Entities;

namespace valraNix.Messages
{
    public class PlaylistUpdateInListMessage : AppMessage
    {
        public Playlist Playlist { get; set; }
    }
}
