/*
 * Message carrying one PlaylistFilter entity plus inherited snackbar fields.
 */
using rennozo.Models.Entities;

namespace valraNix.Messages
{
    public class PlaylistChangedMessage : AppMessage
    {
        public PlaylistFilter PlaylistFilter { get; set; }
    }
}
