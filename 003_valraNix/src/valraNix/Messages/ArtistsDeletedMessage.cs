/*
 * Message carrying a list of provider artist ids plus snackbar fields.
 */
namespace valraNix.Messages
{
    public class ArtistsDeletedMessage : AppMessage
    {
        public List<string> ProviderArtistIds { get; set; }
    }
}
