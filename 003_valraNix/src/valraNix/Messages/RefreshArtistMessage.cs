/*
 * Message with one provider artist id and no snackbar fields.
 */
namespace valraNix.Messages
{
    public class RefreshArtistMessage
    {
        public string ProviderArtistId { get; set; }
    }
}
