/*
 * Message carrying a whole Playlist entity plus inherited snackbar fields.
 */
using rennozo.Models.Entities;

namespace valraNix.Messages
{
    public class PlaylistRecreatedMessage : AppMessage
    {
        public Playlist Playlist { get; set; }
    }
}
