/*
 * Message carrying the provider id of one added artist.
 */
namespace valraNix.Messages
{
    public class ArtistAddedMessage : AppMessage
    {
        public string ProviderArtistId { get; set; }
    }
}
