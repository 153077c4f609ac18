/*
 * Message carrying a playlist id and the integer ids of its filters.
 */
namespace valraNix.Messages
{
    public class PlaylistFiltersDeletedMessage : AppMessage
    {
        public int PlaylistId { get; set; }
        public List<int> PlaylistFilterIds { get; set; } // deleted filters
    }
}
