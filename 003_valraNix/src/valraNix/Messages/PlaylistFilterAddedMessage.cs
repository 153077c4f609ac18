/*
 * Message carrying a playlist id and the list of filter entities for it.
 */
using rennozo.Models.Entities;

namespace valraNix.Messages
{
    public class PlaylistFilterAddedMessage : AppMessage
    {
        public int PlaylistId { get; set; }
        public List<PlaylistFilter> PlaylistFilters { get; set; }
    }
}
