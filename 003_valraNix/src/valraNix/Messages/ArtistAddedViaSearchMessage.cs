/*
 * Message carrying one artist's provider id, added through search flow.
 */
namespace valraNix.Messages
{
    public class ArtistAddedViaSearchMessage : AppMessage
    {
        public string ProviderArtistId { get; set; }
    }
}
