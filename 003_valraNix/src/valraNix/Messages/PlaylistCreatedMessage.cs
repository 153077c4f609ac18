/*
 * Message carrying a whole Playlist entity plus inherited snackbar fields.
 */
using rennozo.Models.Entities;

namespace valraNix.Messages
{
    public class PlaylistCreatedMessage : AppMessage
    {
        public Playlist Playlist { get; set; }
    }
}
